/*
 * Builds the display text of a reference value for one test result. The bound value is a
 * KensaInfoData whose KensaType picks the item, and the ConverterParameter picks a band label such
 * as "A_Upper" or "C_Lower". Convert looks up a number in that item's private table and passes it
 * to CommonDef.GetRoundUpValue along with a fixed code string per item. It then formats the
 * outcome with the format CommonDef.ItemNameToValueFormat returns for the item's Resources name.
 * Each table switches over up to eight labels: bands A to D, each with an upper and a lower value.
 * The CRE table also depends on KensaInfoData.Sex.
 */
using moustique;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class EnumToStringConverter : IValueConverter
    {
        public EnumToStringConverter()
        {
        }

        /// <summary>
        /// Returns an empty string, not null, when value is not a KensaInfoData or its KensaType
        /// has no case below, so a bound label shows nothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = string.Empty;
            // The is test also rejects null, so the cast on the next line cannot fail.
            if (value != null && value is KensaInfoData)
            {
                
                var kensaData = (KensaInfoData)value;

                // Every case follows the same three steps: look up the number for the label, pass
                // it to GetRoundUpValue with that item's code string, then format the outcome with
                // the item's Resources name. Adding an item means adding a case and a getter, and
                // keeping the code string, the getter and the Resources name paired correctly.
                switch (kensaData.KensaType)
                {
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindA1C:
                        // The (string) cast throws for a non-string parameter. A null parameter
                        // passes through, matches no label, and the getter returns 0. Example:
                        // parameter "B_Lower" takes 5.6 from GetA1CReferenceValue into
                        // GetRoundUpValue and then into formatting.
                        str = CommonDef.GetRoundUpValue("00001400000000", 
                            GetA1CReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_HbA1c));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindALU:
                        str = CommonDef.GetRoundUpValue("00000200000000",
                            GetALUReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_Albumin));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindBUN:
                        str = CommonDef.GetRoundUpValue("00001000000000",
                            GetBUNReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_BloodUreaNitrogen));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindCRE:
                        // This is the only item whose number also depends on the record:
                        // kensaData.Sex selects which of two value sets GetCREReferenceValue
                        // reads.
                        str = CommonDef.GetRoundUpValue("00001100000000",
                            GetCREReferenceValue((string)parameter,kensaData.Sex)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_Creatinine));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindgGTP:
                        str = CommonDef.GetRoundUpValue("00000500000000",
                            GetGTPReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_GammaGTP));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindGLU:
                        str = CommonDef.GetRoundUpValue("00001300000000",
                            GetGLUReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_Glucose));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindGOT:
                        str = CommonDef.GetRoundUpValue("00000300000000",
                            GetGOTReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_GOTAST));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindGPT:
                        str = CommonDef.GetRoundUpValue("00000400000000",
                            GetGPTReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_GPTALT));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindHDL:
                        str = CommonDef.GetRoundUpValue("00000800000000",
                            GetHDLReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_HDLCholesterol));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindLDL:
                        str = CommonDef.GetRoundUpValue("00000900000000",
                            GetLDLReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_LDLCholesterol));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindTCH:
                        str = CommonDef.GetRoundUpValue("00000600000000",
                            GetTCHReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_TotalCholesterol));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindTP:
                        str = CommonDef.GetRoundUpValue("00000100000000",
                            GetTPReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_TotalProtein));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindTRG:
                        str = CommonDef.GetRoundUpValue("00000700000000",
                            GetTRGReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_Triglyceride));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindUA:
                        str = CommonDef.GetRoundUpValue("00001200000000",
                            GetUAReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_UricAcid));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindHBsAg:
                        // From here on, each getter defines only A_Upper and D_Lower, so any other
                        // label sends 0 to GetRoundUpValue.
                        str = CommonDef.GetRoundUpValue("00020100000000",
                            GetHBsAgReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_HBsAg));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindHCVAb:
                        str = CommonDef.GetRoundUpValue("00020200000000",
                            GetHCVAbReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_HCVAb));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindTPAb:
                        str = CommonDef.GetRoundUpValue("00020300000000",
                            GetTPAbReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_TPAb));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindHIVAgAb:
                        str = CommonDef.GetRoundUpValue("00020400000000",
                            GetHIVAgAbReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_HIVAgAb));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindAFP:
                        str = CommonDef.GetRoundUpValue("00020500000000",
                            GetAFPReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_AFP));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindCEA:
                        str = CommonDef.GetRoundUpValue("00020600000000",
                            GetCEAReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_CEA));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindPSA:
                        str = CommonDef.GetRoundUpValue("00020700000000",
                            GetPSAReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_PSA));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindCA19_9:
                        str = CommonDef.GetRoundUpValue("00020800000000",
                            GetCA19_9ReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_CA19_9));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindCA125:
                        str = CommonDef.GetRoundUpValue("00020900000000",
                            GetCA125ReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_CA125));
                        break;
                    case MstqHealthCheckResultContents.KensaKindType.KensaKindCA15_3:
                        str = CommonDef.GetRoundUpValue("00021000000000",
                            GetCA15_3ReferenceValue((string)parameter)).ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_CA15_3));
                        break;
                    // A KensaType not listed above leaves str empty.
                    default:
                        break;
                }
            }

            return str;
        }

        /// <summary>
        /// Returns null; reference text is not converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


        /// <summary>
        /// Table for KensaKindA1C, rising from A to D. A_Upper is 5.5, B spans 5.6–5.9, C spans
        /// 6.0–6.4 and D_Upper is 6.5. A_Lower and D_Lower return 0, the same as an unknown label,
        /// so a 0 result does not tell these cases apart.
        /// </summary>
        private double GetA1CReferenceValue(string label)
        {
            // ret starts at 0 and is returned for any label not listed, including null. Every
            // getter below follows this same rule.
            var ret = 0d;
            // Labels are matched exactly and case-sensitively, so "a_upper" falls to default and
            // gives 0.
            switch (label)
            {
                case "A_Upper":
                    ret = 5.5;
                    break;
                case "B_Upper":
                    ret = 5.9;
                    break;
                case "C_Upper":
                    ret = 6.4;
                    break;
                case "D_Upper":
                    ret = 6.5;
                    break;
                case "A_Lower":
                    ret = 0;
                    break;
                case "B_Lower":
                    ret = 5.6;
                    break;
                case "C_Lower":
                    ret = 6.0;
                    break;
                case "D_Lower":
                    ret = 0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindALU, where the bands descend. A_Lower is 4.0, C spans 3.6–3.9 and
        /// D_Lower is 3.5. A_Upper, B_Upper, B_Lower and D_Upper all return 0.
        /// </summary>
        private double GetALUReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 0;
                    break;
                case "B_Upper":
                    ret = 0;
                    break;
                case "C_Upper":
                    ret = 3.9;
                    break;
                case "D_Upper":
                    ret = 0;
                    break;
                case "A_Lower":
                    ret = 4.0;
                    break;
                case "B_Lower":
                    ret = 0;
                    break;
                case "C_Lower":
                    ret = 3.6;
                    break;
                case "D_Lower":
                    ret = 3.5;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindBUN. A spans 8–20, B 20.1–24, C 24.1–25.5 and D_Upper is 25.6, so
        /// each band starts 0.1 above the previous band's upper value. D_Lower returns 0.
        /// </summary>
        private double GetBUNReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 20;
                    break;
                case "B_Upper":
                    ret = 24;
                    break;
                case "C_Upper":
                    ret = 25.5;
                    break;
                case "D_Upper":
                    ret = 25.6;
                    break;
                case "A_Lower":
                    ret = 8;
                    break;
                case "B_Lower":
                    ret = 20.1;
                    break;
                case "C_Lower":
                    ret = 24.1;
                    break;
                case "D_Lower":
                    ret = 0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindCRE with two value sets: sex 0 reads the first set, and every other
        /// sex value reads the second. Example: "C_Lower" gives 1.11 for sex 0 and 0.81 otherwise,
        /// and "B_Upper" gives 1.1 and 0.8.
        /// </summary>
        private double GetCREReferenceValue(string label,int sex)
        {
            var ret = 0d;
            switch (sex)
            {
                // In this set A_Upper is 1, B spans 1.01–1.1, C spans 1.11–1.3 and D_Lower is
                // 1.31, each lower value 0.01 above the previous upper one. A_Lower and D_Upper
                // return 0.
                case 0:
                    switch(label)
                    {
                        case "A_Upper":
                            ret = 1;
                            break;
                        case "B_Upper":
                            ret = 1.1;
                            break;
                        case "C_Upper":
                            ret = 1.3;
                            break;
                        case "D_Upper":
                            ret = 0;
                            break;
                        case "A_Lower":
                            ret = 0;
                            break;
                        case "B_Lower":
                            ret = 1.01;
                            break;
                        case "C_Lower":
                            ret = 1.11;
                            break;
                        case "D_Lower":
                            ret = 1.31;
                            break;
                        default:
                            break;
                    }
                    break;
                // Same layout with lower numbers: A_Upper 0.7, B 0.71–0.8, C 0.81–1.0 and D_Lower
                // 1.01.
                default:
                    switch (label)
                    {
                        case "A_Upper":
                            ret = 0.7;
                            break;
                        case "B_Upper":
                            ret = 0.8;
                            break;
                        case "C_Upper":
                            ret = 1.0;
                            break;
                        case "D_Upper":
                            ret = 0;
                            break;
                        case "A_Lower":
                            ret = 0;
                            break;
                        case "B_Lower":
                            ret = 0.71;
                            break;
                        case "C_Lower":
                            ret = 0.81;
                            break;
                        case "D_Lower":
                            ret = 1.01;
                            break;
                        default:
                            break;
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindGPT. A_Upper is 30, B spans 30.1–40 and C spans 40.1–50. The value
        /// above C is stored under D_Upper as 50.1, while D_Lower returns 0; GetGOTReferenceValue
        /// stores its value above C under D_Lower instead.
        /// </summary>
        private double GetGPTReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 30;
                    break;
                case "B_Upper":
                    ret = 40;
                    break;
                case "C_Upper":
                    ret = 50;
                    break;
                case "D_Upper":
                    ret = 50.1;
                    break;
                case "A_Lower":
                    ret = 0;
                    break;
                case "B_Lower":
                    ret = 30.1;
                    break;
                case "C_Lower":
                    ret = 40.1;
                    break;
                case "D_Lower":
                    ret = 0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindGLU. A_Upper is 99, B spans 99.1–109, C spans 109.1–125 and D_Lower
        /// is 125.1. A_Lower and D_Upper return 0.
        /// </summary>
        private double GetGLUReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 99;
                    break;
                case "B_Upper":
                    ret = 109;
                    break;
                case "C_Upper":
                    ret = 125;
                    break;
                case "D_Upper":
                    ret = 0;
                    break;
                case "A_Lower":
                    ret = 0;
                    break;
                case "B_Lower":
                    ret = 99.1;
                    break;
                case "C_Lower":
                    ret = 109.1;
                    break;
                case "D_Lower":
                    ret = 125.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindGOT. A_Upper is 30, B spans 30.1–35, C spans 35.1–50 and D_Lower is
        /// 50.1. A_Lower and D_Upper return 0.
        /// </summary>
        private double GetGOTReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret =30;
                    break;
                case "B_Upper":
                    ret = 35;
                    break;
                case "C_Upper":
                    ret = 50;
                    break;
                case "D_Upper":
                    ret = 0;
                    break;
                case "A_Lower":
                    ret = 0;
                    break;
                case "B_Lower":
                    ret = 30.1;
                    break;
                case "C_Lower":
                    ret = 35.1;
                    break;
                case "D_Lower":
                    ret = 50.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindgGTP. A_Upper is 50, B spans 50.1–80, C spans 80.1–100 and D_Lower is
        /// 100.1.
        /// </summary>
        private double GetGTPReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 50;
                    break;
                case "B_Upper":
                    ret = 80;
                    break;
                case "C_Upper":
                    ret = 100;
                    break;
                case "D_Upper":
                    ret = 0;
                    break;
                case "A_Lower":
                    ret = 0;
                    break;
                case "B_Lower":
                    ret = 50.1;
                    break;
                case "C_Lower":
                    ret = 80.1;
                    break;
                case "D_Lower":
                    ret = 100.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindHDL. Both B labels return 0. A spans 40–119 and C spans 30–39. D has
        /// values on both sides: D_Lower 29 and D_Upper 120.
        /// </summary>
        private double GetHDLReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 119;
                    break;
                case "B_Upper":
                    ret = 0;
                    break;
                case "C_Upper":
                    ret = 39;
                    break;
                case "D_Upper":
                    ret = 120;
                    break;
                case "A_Lower":
                    ret = 40;
                    break;
                case "B_Lower":
                    ret = 0;
                    break;
                case "C_Lower":
                    ret = 30;
                    break;
                case "D_Lower":
                    ret = 29;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindLDL. A spans 60–119, B 120–139 and C 140–179. D has two sides:
        /// D_Lower 59, below A_Lower, and D_Upper 180, above C_Upper.
        /// </summary>
        private double GetLDLReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 119;
                    break;
                case "B_Upper":
                    ret = 139;
                    break;
                case "C_Upper":
                    ret = 179;
                    break;
                case "D_Upper":
                    ret = 180;
                    break;
                case "A_Lower":
                    ret = 60;
                    break;
                case "B_Lower":
                    ret = 120;
                    break;
                case "C_Lower":
                    ret = 140;
                    break;
                case "D_Lower":
                    ret = 59;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindTCH. A spans 140–199, B 200–219 and C 220–259, with D_Lower 139 and
        /// D_Upper 260. Each band starts one whole unit above the previous upper value, not 0.1.
        /// </summary>
        private double GetTCHReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 199;
                    break;
                case "B_Upper":
                    ret = 219;
                    break;
                case "C_Upper":
                    ret = 259;
                    break;
                case "D_Upper":
                    ret = 260;
                    break;
                case "A_Lower":
                    ret = 140;
                    break;
                case "B_Lower":
                    ret = 200;
                    break;
                case "C_Lower":
                    ret = 220;
                    break;
                case "D_Lower":
                    ret = 139;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindTP. Letters are not in numeric order here: C spans 6–6.4, below A's
        /// 6.5–8, and B spans 8–9, above A. D_Lower is 5.9 and D_Upper is 9.
        /// </summary>
        private double GetTPReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 8;
                    break;
                case "B_Upper":
                    ret = 9;
                    break;
                case "C_Upper":
                    ret = 6.4;
                    break;
                case "D_Upper":
                    ret = 9;
                    break;
                case "A_Lower":
                    ret = 6.5;
                    break;
                case "B_Lower":
                    ret = 8;
                    break;
                case "C_Lower":
                    ret = 6;
                    break;
                case "D_Lower":
                    ret = 5.9;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindTRG. A spans 30–149, B 150–199 and C 200–399, with D_Lower 29 and
        /// D_Upper 400.
        /// </summary>
        private double GetTRGReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 149;
                    break;
                case "B_Upper":
                    ret = 199;
                    break;
                case "C_Upper":
                    ret = 399;
                    break;
                case "D_Upper":
                    ret = 400;
                    break;
                case "A_Lower":
                    ret = 30;
                    break;
                case "B_Lower":
                    ret = 150;
                    break;
                case "C_Lower":
                    ret = 200;
                    break;
                case "D_Lower":
                    ret = 29;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Table for KensaKindUA. A spans 2.1–7 and B 7.1–7.5. C_Upper is 8.9 and D_Lower 9 lies
        /// just above it. C_Lower is 2, which sits below A_Lower, and D_Upper returns 0.
        /// </summary>
        private double GetUAReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 7;
                    break;
                case "B_Upper":
                    ret = 7.5;
                    break;
                case "C_Upper":
                    ret = 8.9;
                    break;
                case "D_Upper":
                    ret = 0;
                    break;
                case "A_Lower":
                    ret = 2.1;
                    break;
                case "B_Lower":
                    ret = 7.1;
                    break;
                case "C_Lower":
                    ret = 2;
                    break;
                case "D_Lower":
                    ret = 9;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Only two labels are defined, and both return 0.3. Every other label returns 0.
        /// </summary>
        private double GetHBsAgReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 0.3;
                    break;
                case "D_Lower":
                    ret = 0.3;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Same two-label layout: A_Upper and D_Lower both return 1.0, and the other labels return
        /// 0.
        /// </summary>
        private double GetHCVAbReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 1.0;
                    break;
                case "D_Lower":
                    ret = 1.0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Same two-label layout as the HCVAb table, with both defined labels at 1.0.
        /// </summary>
        private double GetTPAbReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 1.0;
                    break;
                case "D_Lower":
                    ret = 1.0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Same two-label layout, with both defined labels at 1.0.
        /// </summary>
        private double GetHIVAgAbReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 1.0;
                    break;
                case "D_Lower":
                    ret = 1.0;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// A_Upper is 10.0 and D_Lower is 10.1, 0.1 apart; the other six labels return 0.
        /// </summary>
        private double GetAFPReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 10.0;
                    break;
                case "D_Lower":
                    ret = 10.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// A_Upper is 5.0 and D_Lower is 5.1.
        /// </summary>
        private double GetCEAReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 5.0;
                    break;
                case "D_Lower":
                    ret = 5.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// A_Upper is 4.0 and D_Lower is 4.001, a step of 0.001 rather than the 0.1 used by the
        /// tables around it. How many decimals are displayed depends on the format
        /// ItemNameToValueFormat returns for Msg_PSA.
        /// </summary>
        private double GetPSAReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 4.0;
                    break;
                case "D_Lower":
                    ret = 4.001;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// A_Upper is 37.0 and D_Lower is 37.1.
        /// </summary>
        private double GetCA19_9ReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 37.0;
                    break;
                case "D_Lower":
                    ret = 37.1;
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// A_Upper is 35.0 and D_Lower is 35.1.
        /// </summary>
        private double GetCA125ReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 35.0;
                    break;
                case "D_Lower":
                    ret = 35.1;
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// A_Upper is 23.5 and D_Lower is 23.6; any other label returns 0.
        /// </summary>
        private double GetCA15_3ReferenceValue(string label)
        {
            var ret = 0d;
            switch (label)
            {
                case "A_Upper":
                    ret = 23.5;
                    break;
                case "D_Lower":
                    ret = 23.6;
                    break;
                default:
                    break;
            }
            return ret;
        }

    }
}
