namespace moustique.Views
{
    public partial class MedicalCheckResultPage
    {
        // The other half of each template closure: the objects whose Resources its lookups walk
        // before the application's (the page, as XamlC's closures carry it).
        private sealed partial class ResultItemCellTemplate { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateCLoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateDLoader { public object[] parentValues; }

        private sealed partial class ResultItemTemplate { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateGLoader { public object[] parentValues; }

        private sealed partial class MedicalCheckTemplateILoader { public object[] parentValues; }
    }
}
