/*
 * Turns a result category into a bool telling whether a given test item belongs to that category,
 * so a view can bind a bool to it. The item arrives as the ConverterParameter and is compared with
 * the item names held in Resources, and each name is tied to one category group. For the Suger,
 * Lipid, Renal, Liver and Uric groups, both the plain category and its "Un" counterpart count as a
 * match. The Pylori, Hepatitis and TumorMaker items match only their single category. Every other
 * input yields false, never null.
 */
using moustique;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public EnumToBooleanConverter()
        {
        }

        /// <summary>
        /// isConvert starts false and is set only inside the matched item's branch. A null or
        /// non-category value, a null parameter, or a parameter matching no item name therefore all
        /// return false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isConvert = false;

            // The type test means a string holding a member name is refused and yields false,
            // whereas CategorizeToImageConverter parses such text.
            if (value != null && value is MstqTestContents.ResultCategorize)
            {
                // value is already a ResultCategorize here, so parsing its ToString() text yields
                // the same member back.
                MstqTestContents.ResultCategorize category = (MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), value.ToString());

                if (parameter != null)
                {
                    // The parameter text is compared with ==, an ordinal and case-sensitive match.
                    // The binding must therefore pass exactly the text the Resources property
                    // returns for the item.
                    string testItemName = parameter.ToString();
                    // Items are tested in a fixed else-if order and the first equal name wins. If
                    // two Resources strings held the same text, the earlier branch would decide.
                    if (testItemName == Resources.Msg_HbA1c)
                    {
                        // Example: a parameter equal to Resources.Msg_HbA1c with category
                        // CategorySugerMetaboUn gives true; the same parameter with
                        // CategoryLipidMetabo gives false. Msg_Glucose below checks the same pair.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategorySugerMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategorySugerMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_Glucose)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategorySugerMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategorySugerMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_BloodUreaNitrogen)
                    {
                        // Msg_BloodUreaNitrogen here and Msg_Creatinine further down both check
                        // the CategoryRenalFunc pair.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryRenalFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryRenalFuncUn);
                    }
                    else if (testItemName == Resources.Msg_TotalProtein)
                    {
                        // Msg_TotalProtein, Msg_Albumin, Msg_GOTAST, Msg_GPTALT and Msg_GammaGTP
                        // all check the CategoryLiverFunc pair. Adding another item of that group
                        // means adding a branch shaped like this one.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLiverFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLiverFuncUn);

                    }
                    else if (testItemName == Resources.Msg_TotalCholesterol)
                    {
                        // Msg_TotalCholesterol, Msg_HDLCholesterol, Msg_LDLCholesterol and
                        // Msg_Triglyceride share the CategoryLipidMetabo pair.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLipidMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLipidMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_HDLCholesterol)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLipidMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLipidMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_LDLCholesterol)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLipidMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLipidMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_UricAcid)
                    {
                        // Msg_UricAcid is the only item tied to the CategoryUricAcid pair.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryUricAcid)
                                        || (category == MstqTestContents.ResultCategorize.CategoryUricAcidUn);
                    }
                    else if (testItemName == Resources.Msg_Albumin)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLiverFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLiverFuncUn);
                    }
                    else if (testItemName == Resources.Msg_GOTAST)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLiverFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLiverFuncUn);
                    }
                    else if (testItemName == Resources.Msg_GPTALT)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLiverFunc)
                                       || (category == MstqTestContents.ResultCategorize.CategoryLiverFuncUn);

                    }
                    else if (testItemName == Resources.Msg_GammaGTP)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLiverFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLiverFuncUn);
                    }
                    else if (testItemName == Resources.Msg_Triglyceride)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryLipidMetabo)
                                        || (category == MstqTestContents.ResultCategorize.CategoryLipidMetaboUn);
                    }
                    else if (testItemName == Resources.Msg_Creatinine)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryRenalFunc)
                                        || (category == MstqTestContents.ResultCategorize.CategoryRenalFuncUn);
                    }
                    else if (testItemName == Resources.Msg_PG)
                    {
                        // From here on, each branch accepts exactly one category. For example,
                        // Msg_PG with CategoryPylori gives true, and the same parameter with any
                        // other category gives false. Msg_IgG below behaves the same way.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryPylori);
                    }
                    else if (testItemName == Resources.Msg_IgG)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryPylori);
                    }
                    else if (testItemName == Resources.Msg_HBsAg)
                    {
                        // Msg_HBsAg, Msg_HCVAb, Msg_TPAb and Msg_HIVAgAb all map to
                        // CategoryHepatitis alone.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryHepatitis);
                    }
                    else if (testItemName == Resources.Msg_HCVAb)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryHepatitis);
                    }
                    else if (testItemName == Resources.Msg_TPAb)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryHepatitis);
                    }
                    else if (testItemName == Resources.Msg_HIVAgAb)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryHepatitis);
                    }
                    else if (testItemName == Resources.Msg_PSA)
                    {
                        // The six items Msg_PSA, Msg_CEA, Msg_AFP, Msg_CA19_9, Msg_CA15_3 and
                        // Msg_CA125 all map to CategoryTumorMaker alone.
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                    else if (testItemName == Resources.Msg_CEA)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                    else if (testItemName == Resources.Msg_AFP)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                    else if (testItemName == Resources.Msg_CA19_9)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                    else if (testItemName == Resources.Msg_CA15_3)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                    else if (testItemName == Resources.Msg_CA125)
                    {
                        isConvert = (category == MstqTestContents.ResultCategorize.CategoryTumorMaker);
                    }
                }
            }

            // The result is a boxed bool in every path, so a bool target property always receives
            // a value.
            return isConvert;
        }

        /// <summary>
        /// Returns null. The bool is not turned back into a category, so bindings are expected to
        /// be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
