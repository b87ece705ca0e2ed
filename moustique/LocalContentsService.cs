/*
 * Reads stored test records (kensa info rows and their result rows) from the SQLiteClient
 * singleton and turns them into display objects: MstqTestContents for whole records and
 * MstqGraphData points for single-item history charts. It also writes records back. On the way
 * out, stored codes for country, test kind and item are rewritten in place to display names. The
 * language is chosen by whether the device culture's two-letter name equals CommonDef.LanguageJp.
 * SaveTestContents does the reverse, turning names back into codes before storing, and the culture
 * fetched in the constructor is shared by every method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique
{
    /// <summary>
    /// Implements ILocalContents without keeping any record cache; each read method queries
    /// SQLiteClient anew.
    /// </summary>
    public class LocalContentsService : ILocalContents
    {

        /// <summary>
        /// Device culture from the Xamarin.Forms DependencyService; only its two-letter language is
        /// read, to pick Japanese or other display names.
        /// </summary>
        CultureInfo _cultureInfo = null;

        public LocalContentsService()
        {
            // The field starts as null, so this branch runs on every construction.
            if (_cultureInfo == null)
            {
                // Requires a registered ILocaleLanguageService on the platform, since
                // DependencyService.Get returns null when no implementation is found and the call
                // on it would then throw.
                _cultureInfo = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();
            }
        }

        /// <summary>
        /// Builds one MstqTestContents per medical-check record, newest TestEndDate first. The kind
        /// filter is RefStrCheck's label converted to its stored code, so only rows whose TestKind
        /// still holds that code match. A record for which GetKensaResult returns null is left out
        /// of the list.
        /// </summary>
        public IEnumerable<MstqTestContents> GetContents()
        {
            List<MstqTestContents> contentsList = new List<MstqTestContents>();

            string kind = CommonDef.TestKindToCode(RefStrCheck());
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll()
                .Where(x => x.TestKind.Equals(kind))
                .OrderByDescending(x => x.TestEndDate);
            int num = 0;
            if (kensas != null)
            {
                foreach (var kensa in kensas)
                {
                    // Overwrites the code fields on the model returned by the client with display
                    // names; SaveTestContents later turns such names back into codes.
                    kensa.Country = CommonDef.CodeToCountryName(kensa.Country, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                    kensa.TestKind = CommonDef.CodeToTestKind(kensa.TestKind, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp)); //検査種別

                    var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);

                    List<KensaResultModel> kensaResultList = new List<KensaResultModel>();
                    if (kensaResults != null)
                    {
                        ///CheckResultに移行しているためCheckResultContentsのnullチェック無し
                        foreach (KensaResultModel kensaResult in kensaResults)
                        {
                            // Item codes are replaced by display names before the list is handed
                            // to Create.
                            kensaResult.ItemCode = CommonDef.CodeToItemName(kensaResult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                            kensaResultList.Add(kensaResult);
                        }
                        MstqTestContents item = new MstqTestContents();
                        // The third argument is the Japanese-language flag; the fourth is passed
                        // as true in every call to Create in this class.
                        item.Create(kensa, kensaResultList, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp), true);

                        contentsList.Add(item);
                        num++;
                    }
                }
            }
            return contentsList;
        }

        /// <summary>
        /// Looks up one record by exact QR code. First throws InvalidOperationException when no
        /// record has that code. When GetKensaResult returns null, the MstqTestContents returned is
        /// new and never passed through Create.
        /// </summary>
        public MstqTestContents GetContents( string QRCode)
        {
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.QRcode== QRCode);

            MstqTestContents item = new MstqTestContents();
            if (kensas != null)
            {
                // If several rows share the QR code, only the first in the client's order is used.
                var kensa = kensas.First();

                kensa.Country = CommonDef.CodeToCountryName(kensa.Country, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                kensa.TestKind = CommonDef.CodeToTestKind(kensa.TestKind, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp)); //検査種別

                var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);

                List<KensaResultModel> kensaResultList = new List<KensaResultModel>();
                if (kensaResults != null)
                {
                    ///CheckResultに移行しているためCheckResultContentsのnullチェック無し
                    foreach (KensaResultModel kensaResult in kensaResults)
                    {
                        kensaResult.ItemCode = CommonDef.CodeToItemName(kensaResult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                        kensaResultList.Add(kensaResult);
                    }
                    item.Create(kensa, kensaResultList, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp), true);
                }
            }
            return item;
        }

        /// <summary>
        /// Collects one chart point per stored result whose translated item name equals itemCode,
        /// across all records of the given test kind. kensakind arrives as a display name and is
        /// converted to its code for the filter. Example: two matching records dated March and May
        /// with isDescending false give the March point first.
        /// </summary>
        public IEnumerable<MstqGraphData> GetKensaResultItemPick(string kensakind, string itemCode, bool isDescending = true)
        {
            List<MstqGraphData> contentsList = new List<MstqGraphData>();
            kensakind = CommonDef.TestKindToCode(kensakind); //検査種別
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.TestKind.Equals(kensakind));
            if (kensas != null)
            {
                if (isDescending)
                {
                    // Ordering is applied before any results are read, so points come out grouped
                    // by record in date order.
                    kensas = kensas.OrderByDescending(x => x.TestEndDate);
                }
                else
                {
                    kensas = kensas.OrderBy(x => x.TestEndDate);
                }
                foreach (var kensa in kensas)
                {
                    var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);
                    if (kensaResults != null)
                    {
                        foreach (var kensaresult in kensaResults)
                        {
                            // Translation happens before the comparison, so itemCode must be the
                            // display name in the current language, not a stored code.
                            kensaresult.ItemCode = CommonDef.CodeToItemName(kensaresult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                            if (kensaresult.ItemCode.Equals(itemCode))
                            {
                                MstqGraphData item = new MstqGraphData();
                                item.QRCode = kensa.QRcode;
                                item.TestDate = kensa.TestEndDate;
                                item.TestItemName = itemCode;
                                item.TestItemUnit = kensaresult.Unit;
                                item.TestItemValue = kensaresult.ResultValue;
                                // A fresh grading object per point, so nothing from an earlier
                                // result carries over; Sex comes from the owning record.
                                MstqHealthCheckResultContents _resultBase = new MstqHealthCheckResultContents();
                                _resultBase.Sex = kensa.Sex;
                                // Imported first: GetTypeValue grades against the result's own standards, and an item with no fixed slot (ALP, T-Bil, ChE, ...) must be present.
                                _resultBase.ImportModel(new[] { kensaresult });
                                item.KensaKindType = _resultBase.GetTypeValue(itemCode, kensaresult.ResultValue);

                                contentsList.Add(item);
                            }
                        }
                    }
                }
            }
            return contentsList;
        }


        /// <summary>
        /// Like GetKensaResultItemPick but with _isLifeStyleCategory set on the grader. Glucose and
        /// HbA1c are handled specially: for those two, one point is added per record even when the
        /// record lacks the requested item, and unit and value then stay at their defaults.
        /// </summary>
        public IEnumerable<MstqGraphData> GetKensaResultItemPickForDetail(string kensakind, string itemCode, bool isDescending = true)
        {
            List<MstqGraphData> contentsList = new List<MstqGraphData>();
            kensakind = CommonDef.TestKindToCode(kensakind); //検査種別
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.TestKind.Equals(kensakind));
            if (kensas != null)
            {
                if (isDescending)
                {
                    kensas = kensas.OrderByDescending(x => x.TestEndDate);
                }
                else
                {
                    kensas = kensas.OrderBy(x => x.TestEndDate);
                }

                foreach (var kensa in kensas)
                {
                    var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);
                    if (kensaResults != null)
                    {
                        // For these two items, the record's glucose and HbA1c values are both
                        // loaded into one grading object before a grade is taken.
                        if (itemCode == Resources.Msg_Glucose || itemCode == Resources.Msg_HbA1c)
                        {
                            MstqGraphData item = new MstqGraphData();
                            item.QRCode = kensa.QRcode;
                            item.TestDate = kensa.TestEndDate;
                            item.TestItemName = itemCode;

                            MstqHealthCheckResultContents _resultBase = new MstqHealthCheckResultContents();
                            _resultBase._isLifeStyleCategory = true;
                            _resultBase.Sex = kensa.Sex;

                            // Runs over every result of the record, not only the requested one, so
                            // BS and HbA1c are both filled in when present.
                            foreach (var kensaresult in kensaResults)
                            {
                                kensaresult.ItemCode = CommonDef.CodeToItemName(kensaresult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                                if (kensaresult.ItemCode == Resources.Msg_Glucose)
                                {
                                    _resultBase.BS = kensaresult.ResultValue;
                                }
                                else if (kensaresult.ItemCode == Resources.Msg_HbA1c)
                                {
                                    _resultBase.HbA1c = kensaresult.ResultValue;
                                }
                                if (kensaresult.ItemCode.Equals(itemCode))
                                {
                                    item.TestItemUnit = kensaresult.Unit;
                                    item.TestItemValue = kensaresult.ResultValue;
                                }
                            }
                            // Grading waits until after the loop so it sees every value gathered
                            // above.
                            if (item.TestItemName.Equals(Resources.Msg_HbA1c))
                            {
                                item.KensaKindType = _resultBase.ExHbA1CCheckTypeValue();
                            }
                            else if (item.TestItemName.Equals(Resources.Msg_Glucose))
                            {
                                item.KensaKindType = _resultBase.ExFPGCheckTypeValue();
                            }
                            contentsList.Add(item);
                        }
                        else
                        {
                            // Any other item yields one point per matching result, each graded on
                            // its own through GetTypeValue.
                            foreach (var kensaresult in kensaResults)
                            {
                                kensaresult.ItemCode = CommonDef.CodeToItemName(kensaresult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                                if (kensaresult.ItemCode.Equals(itemCode))
                                {
                                    MstqGraphData item = new MstqGraphData();
                                    item.QRCode = kensa.QRcode;
                                    item.TestDate = kensa.TestEndDate;
                                    item.TestItemName = itemCode;
                                    item.TestItemUnit = kensaresult.Unit;
                                    item.TestItemValue = kensaresult.ResultValue ;
                                    MstqHealthCheckResultContents _resultBase = new MstqHealthCheckResultContents();
                                    _resultBase._isLifeStyleCategory = true;
                                    _resultBase.Sex = kensa.Sex;
                                    item.KensaKindType = _resultBase.GetTypeValue(itemCode, kensaresult.ResultValue);

                                    contentsList.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            return contentsList;
        }



        /// <summary>
        /// Chart points for one item of the diet records. Unlike the other pick methods, itemCode
        /// is converted from display name to stored code and compared with each result's
        /// untranslated ItemCode. Every point is labelled with the BMI label and graded with
        /// CheckBMIResultTypeValue, whatever item was requested.
        /// </summary>
        public IEnumerable<MstqGraphData> GetDietRecordResultItemPick(string itemCode, bool isDescending = true)
        {
            List<MstqGraphData> contentsList = new List<MstqGraphData>();
            string kind = CommonDef.TestKindToCode(Resources.Msg_DietRecord); //食事記録
            itemCode = CommonDef.ItemNameToCode(itemCode); //検査項目コード
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.TestKind.Equals(kind));
            if (kensas != null)
            {
                if (isDescending)
                {
                    kensas = kensas.OrderByDescending(x => x.TestEndDate);
                }
                else
                {
                    kensas = kensas.OrderBy(x => x.TestEndDate);
                }
                foreach (var kensa in kensas)
                {
                    var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);
                    if (kensaResults != null)
                    {
                        // Compares raw codes: itemCode was converted above and these results have
                        // not been translated.
                        var kensaResultsData = kensaResults.Where(x => x.ItemCode.Equals(itemCode));
                        if (kensaResultsData == null) { continue; }

                        foreach (var kensaresult in kensaResultsData)
                        {

                            kensa.TestKind = CommonDef.CodeToTestKind(kensa.TestKind, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp)); //検査種別
                            MstqGraphData item = new MstqGraphData();
                            item.QRCode = kensa.QRcode;
                            item.TestDate = kensa.TestEndDate;
                            item.TestItemName = Resources.Msg_BMI;
                            item.TestItemUnit = kensaresult.Unit;
                            item.TestItemValue = kensaresult.ResultValue;
                            item.KensaKindType = CommonDef.CheckBMIResultTypeValue(kensaresult.ResultValue);

                            contentsList.Add(item);
                        }
                    }
                }
            }
            return contentsList;
        }


        /// <summary>
        /// Maps an item's display name to its slot in
        /// content._checkResultContents.kensaResultTypes, indexed by the KensaKindType enum value,
        /// and returns the grade stored there. Names are compared with localized resource strings,
        /// so a stored code will not match. Any name not listed here yields KensaResultNone.
        /// </summary>
        private CommonDef.KensaResultType GetKindType(MstqTestContents content, string itemCode)
        {
            if (itemCode == Resources.Msg_HbA1c)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindA1C];
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindGLU];
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindBUN];
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindTP];
            }
            else if (itemCode == Resources.Msg_TotalCholesterol) //総コレステロール（TC）
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindTCH];

            }
            else if (itemCode == Resources.Msg_HDLCholesterol) //HDLコレステロール
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindHDL];
            }
            else if (itemCode == Resources.Msg_LDLCholesterol) //LDLコレステロール
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindLDL];
            }
            else if (itemCode == Resources.Msg_UricAcid) //尿酸
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindUA];
            }
            else if (itemCode == Resources.Msg_Albumin) //尿蛋白（アルブミン）
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindALU];
            }
            else if (itemCode == Resources.Msg_GOTAST) //AST(GOT)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindGOT];
            }
            else if (itemCode == Resources.Msg_GPTALT) //ALT(GPT)
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindGPT];
            }
            else if (itemCode == Resources.Msg_GammaGTP) //ガンマGTP
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindgGTP];
            }
            else if (itemCode == Resources.Msg_Triglyceride) //中性脂肪（トリグリセリド：TG）
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindTRG];
            }
            else if (itemCode == Resources.Msg_Creatinine) //クレアチニン
            {
                return content._checkResultContents.kensaResultTypes[(int)MstqHealthCheckResultContents.KensaKindType.KensaKindCRE];
            }
            return CommonDef.KensaResultType.KensaResultNone;
        }

        /// <summary>
        /// Produces one weight point per diet record, read from the record's own Weight field
        /// rather than its result rows, so GetKensaResult is not called. The unit is always the
        /// kilogram label, and KensaKindType is never set.
        /// </summary>
        public IEnumerable<MstqGraphData> GetDietWeightResultItemPick(bool isDescending = true)
        {
            List<MstqGraphData> contentsList = new List<MstqGraphData>();
            string kind = CommonDef.TestKindToCode(Resources.Msg_DietRecord);
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.TestKind.Equals(kind)); //食事記録
            if (kensas != null)
            {
                if (isDescending)
                {
                    kensas = kensas.OrderByDescending(x => x.TestEndDate);
                }
                else
                {
                    kensas = kensas.OrderBy(x => x.TestEndDate);
                }

                foreach (var kensa in kensas)
                {
                    MstqGraphData item = new MstqGraphData();
                    item.QRCode = kensa.QRcode;
                    item.TestDate = kensa.TestEndDate;
                    item.TestItemName = Resources.Msg_Weight;
                    item.TestItemUnit = Resources.Kilogram;
                    item.TestItemValue = kensa.Weight;
                    contentsList.Add(item);
                    
                }
            }
            return contentsList;
        }

        /// <summary>
        /// Same assembly as the parameterless GetContents, but for diet records, always newest
        /// first.
        /// </summary>
        public IEnumerable<MstqTestContents> GetDietContents()
        {
            List<MstqTestContents> contentsList = new List<MstqTestContents>();

            string kind = CommonDef.TestKindToCode(Resources.Msg_DietRecord); //食事記録
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.TestKind.Equals(kind))
                .OrderByDescending(x => x.TestEndDate);

            if (kensas != null)
            {
                int num = 0;
                foreach (var kensa in kensas)
                {
                    kensa.Country = CommonDef.CodeToCountryName(kensa.Country, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                    kensa.TestKind = CommonDef.CodeToTestKind(kensa.TestKind, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp)); //検査種別

                    var kensaResults = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode);

                    List<KensaResultModel> kensaResultList = new List<KensaResultModel>();
                    if (kensaResults != null)
                    {
                        ///CheckResultに移行しているためCheckResultContentsのnullチェック無し
                        foreach (KensaResultModel kensaResult in kensaResults)
                        {
                            kensaResult.ItemCode = CommonDef.CodeToItemName(kensaResult.ItemCode, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp));
                            kensaResultList.Add(kensaResult);
                        }
                        MstqTestContents item = new MstqTestContents();
                        item.Create(kensa, kensaResultList, _cultureInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp), true);

                        contentsList.Add(item);
                        num++;
                    }
                    
                }
            }
            return contentsList;
        }

        /// <summary>
        /// Supplies the label of the medical-check test kind; GetContents passes it through
        /// CommonDef.TestKindToCode to get the stored code it filters on.
        /// </summary>
        public string RefStrCheck()
        {
            return Resources.Msg_MedicalCheckRegist;
        }

        /// <summary>
        /// Returns the QR code that sorts last under LINQ OrderBy's default string ordering, or "0"
        /// when the client returns null. With an empty but non-null collection, Last throws
        /// InvalidOperationException.
        /// </summary>
        public string GetCurrentQRcode()
        {
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll();
            if (kensas == null)
            {
                return "0";
            }
            var kensa = kensas.OrderBy(x => x.QRcode).Last();
            return kensa.QRcode;
        }

        /// <summary>
        /// Stores a record and its results on a thread-pool thread. Display names are first turned
        /// back into codes: Country and TestKind on the record, and ItemCode on each exported
        /// result. This reverses the read methods' translation, so the stored rows hold codes that
        /// their kind filters can match.
        /// </summary>
        public async Task SaveTestContents(MstqTestContents testContents)
        {
            await Task.Run(() =>
            {
                // ExportModel supplies the result rows to store from the contents' check-result
                // object.
                var results = testContents._checkResultContents.ExportModel();
                int count = 0;
                var kensa = testContents._Kensa;
                kensa.Country = CommonDef.CountryNameToCode(kensa.Country);
                kensa.TestKind = CommonDef.TestKindToCode(kensa.TestKind); //検査種別
                foreach (var res in results)
                {
                    results.ElementAt(count).ItemCode = CommonDef.ItemNameToCode(res.ItemCode);
                    count++;
                }
                this.SaveLocalTestResults(kensa, results.ToList());
            });
        }


        /// <summary>
        /// Contains no await, so it runs to completion synchronously before control returns to
        /// SaveTestContents. The record is saved first with SaveTestKit's second argument false,
        /// then all result rows are saved.
        /// </summary>
        private async void SaveLocalTestResults(KensaModel kensa,List<KensaResultModel> kensaResults)
        {
            SQLiteClient.getInstance().SaveTestKit(kensa, false);
            SQLiteClient.getInstance().SaveTestResultAll(kensaResults);
        }

        /// <summary>
        /// Clears the unread flag on every record with this QR code and saves each back, passing
        /// true as SaveTestKit's second argument; a code that matches nothing changes nothing.
        /// </summary>
        public void SetLatestFlagOff(string qrCode)
        {
            var kensas = SQLiteClient.getInstance().GetKensaInfoAll().Where(x => x.QRcode.Equals(qrCode));
            foreach( var kensa in kensas)
            {
                kensa.IsUnread = false; 
                SQLiteClient.getInstance().SaveTestKit(kensa, true); //DBへ未読フラグオフ
            }
        }


            /// <summary>
            /// Deletes the records for this QR code on a thread-pool thread and passes
            /// DeleteTestKit's integer result through unchanged.
            /// </summary>
            public async Task<int> DeleteKensa(string qrCode)
        {
            return await Task.Run(() =>
            {
                return SQLiteClient.getInstance().DeleteTestKit(qrCode);
            });
        }
    }
}
