namespace moustique.Views
{
    public partial class BloodTestResultPage
    {
        // The other half of each template closure: the objects whose Resources its lookups walk
        // before the application's (the page, as XamlC's closures carry it).
        private sealed partial class ce { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateBLoader { public object[] parentValues; }

        private sealed partial class ci { public object[] parentValues; }

        private sealed partial class ck { public object[] parentValues; }

        private sealed partial class cl { public object[] parentValues; }
    }
}
