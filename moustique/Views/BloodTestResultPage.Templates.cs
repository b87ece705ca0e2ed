namespace moustique.Views
{
    public partial class BloodTestResultPage
    {
        // The other half of each template closure: the objects whose Resources its lookups walk
        // before the application's (the page, as XamlC's closures carry it).
        private sealed partial class MedicalCheckTemplateALoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateBLoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateELoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateGLoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateILoader { public object[] parentValues; }
    }
}
