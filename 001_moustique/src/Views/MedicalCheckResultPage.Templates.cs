namespace moustique.Views
{
    public partial class MedicalCheckResultPage
    {
        // The other half of each template closure: the objects whose Resources its lookups walk
        // before the application's (the page, as XamlC's closures carry it).
        private sealed partial class ResultItemCellTemplate { public object[] parentValues; }

        private sealed partial class cp { public object[] parentValues; }

        private sealed partial class cq { public object[] parentValues; }

        private sealed partial class ResultItemTemplate { public object[] parentValues; }

        private sealed partial class ct { public object[] parentValues; }

        private sealed partial class cu { public object[] parentValues; }
    }
}
