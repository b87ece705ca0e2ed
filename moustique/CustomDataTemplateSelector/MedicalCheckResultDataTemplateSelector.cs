/*
 * Chooses the list-item template for each entry of a health-check result list, so that test kinds
 * sharing a layout share a template. Xamarin.Forms calls OnSelectTemplate once per item. Only
 * ResultListItem entries are inspected, and their KensaKindType picks one of the nine template
 * properties A to I. Those properties have to be assigned before the list renders, because an
 * unset property makes the selector hand back null for every kind mapped to it.
 */
using moustique;
using Xamarin.Forms;

namespace moustique.CustomDataTemplateSelector
{
    public class MedicalCheckResultDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MedicalCheckTemplateNone;

        /// <summary>
        /// Also the fallback: null items and items that are not ResultListItem get this template.
        /// </summary>
        public DataTemplate MedicalCheckTemplateA { set; get; }

        public DataTemplate MedicalCheckTemplateB { set; get; }

        public DataTemplate MedicalCheckTemplateC { set; get; }

        public DataTemplate MedicalCheckTemplateD { set; get; }

        public DataTemplate MedicalCheckTemplateE { set; get; }

        public DataTemplate MedicalCheckTemplateF { set; get; }

        public DataTemplate MedicalCheckTemplateG { set; get; }

        public DataTemplate MedicalCheckTemplateH { set; get; }

        public DataTemplate MedicalCheckTemplateI { set; get; }

        /// <summary>
        /// データテンプレート選択メソッド
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            //戻り値
            DataTemplate returnFlag = MedicalCheckTemplateA;

            // With no ResultListItem there is no kind to inspect, so the template A set above is
            // returned unchanged.
            if (item != null)
            {
                if(item is ResultListItem)
                {
                    ResultListItem resultListItem = (ResultListItem)item; //検査結果の小項目クラス
                    // Several kinds fall through to one case so they share a template. For
                    // example, GOT, GPT, gGTP and CRE all give A, while HDL alone gives C.
                    switch (resultListItem.KensaKindType)
                    {
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindGOT:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindGPT:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindgGTP:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindCRE:
                            returnFlag = MedicalCheckTemplateA;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindTCH:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindTRG:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindLDL:
                            returnFlag = MedicalCheckTemplateB;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindHDL:
                            returnFlag = MedicalCheckTemplateC;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindALU:
                            returnFlag = MedicalCheckTemplateD;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindUA:
                            returnFlag = MedicalCheckTemplateE;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindTP:
                            returnFlag = MedicalCheckTemplateF;
                            break;

                        case MstqHealthCheckResultContents.KensaKindType.KensaKindBUN:
                            returnFlag = MedicalCheckTemplateG;
                            break;

                        // These ten kinds are the largest shared group, all mapped to template H.
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindHBsAg:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindHCVAb:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindTPAb:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindHIVAgAb:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindAFP:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindCEA:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindPSA:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindCA19_9:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindCA125:
                        case MstqHealthCheckResultContents.KensaKindType.KensaKindCA15_3:
                            returnFlag = MedicalCheckTemplateH;
                            break;

                        // Any kind not named in a case gets template I. This differs from the
                        // non-ResultListItem fallback, which gets A.
                        default:
                            returnFlag = MedicalCheckTemplateI;
                            break;

                    }//switch

                }//if
            }//if

            // This is null if the chosen template property was never assigned.
            return returnFlag;

        }//protected
    }//class
}//namespace
