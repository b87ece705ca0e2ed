/*
 * Holds one test record together with its imported results and an overall result grade, and keeps
 * the copies they share in step. One of three Create overloads fills this state. The first starts
 * a record from a scanned code and stored user info. The second wraps an existing record and its
 * results. The third builds a local record with a generated kit id. Setters write to the record
 * and, for height, weight, sex and QR code, to the result contents as well. The grade and percent
 * methods branch on the record's test kind and need a Create that set the record and, for diet
 * records, the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace moustique
{
    public class MstqTestContents
    {
        #region (enum)
        /// <summary>
        /// Five categories come in able/unable pairs (0 to 9), followed by three independent
        /// categories (10 to 12), so None = 13 continues the sequence directly after the last
        /// member.
        /// </summary>
        public enum ResultCategorize
        {
            CategorySugerMetabo = 0,    //        Sugar metabolism category(able)
            CategorySugerMetaboUn,      //      Sugar metabolism category(unable)
            CategoryLipidMetabo,        //        Lipid metabolism category(able)
            CategoryLipidMetaboUn,      //      Lipid metabolism category(unable)
            CategoryUricAcid,           //        Uric acid category(able)
            CategoryUricAcidUn,         //      Uric acid category(unable)
            CategoryRenalFunc,          //        Renal function category(able)
            CategoryRenalFuncUn,        //      Renal function category(unable)
            CategoryLiverFunc,          //        Liver function category(able)
            CategoryLiverFuncUn,        //      Liver function category(unable)

            CategoryHepatitis,          //        Viral hepatitis category
            CategoryPylori,             //        Pylori independent category
            CategoryTumorMaker,         //        Tumor maker independent category

            None = 13
        }
        #endregion

        // MARK: - fields

        #region (field)

        // current pattern category 
        public ResultCategorize _currentCategorize = ResultCategorize.None;

        #endregion

        #region (property)

        /// <summary>
        /// The test record itself; it is null until a Create overload runs, and the getters below
        /// return fallback values in that case.
        /// </summary>
        public KensaModel _Kensa { get; set; }

        public MstqHealthCheckResultContents _checkResultContents { get; set; }

        /// <summary>
        /// Overall grade, computed by the Create overloads that import results; it is reset to
        /// KensaResultNone when only a QR code is given.
        /// </summary>
        public CommonDef.KensaResultType _totalResultType { get; set; }

        #endregion        

        #region (method)

        /// <summary>
        /// Starts a fresh record for a scanned kit code with no results yet. User fields are copied
        /// only if the stored user info exists, otherwise they keep KensaModel's defaults.
        /// </summary>
        public void Create(string qrCode)
        {
            _Kensa = new KensaModel();
            _Kensa.QRcode = qrCode;

            UserInfoModel userInfoModel = SQLiteClient.getInstance().GetUserInfo();
            if (userInfoModel != null)
            {
                _Kensa.UserId = userInfoModel.UserId;
                _Kensa.BloodType = userInfoModel.BloodType;
                _Kensa.Height = userInfoModel.Height;
                _Kensa.Weight = userInfoModel.Weight;
                _Kensa.Sex = userInfoModel.Sex;
                // Last name and first name are joined with no separator.
                _Kensa.Tester = userInfoModel.LastName + userInfoModel.FirstName;
                _Kensa.TestStatus = 0;
            }

            // Result contents are cleared here, so methods that read them (diet-record grading,
            // GetEnableResultListItems) need one of the other Create overloads first.
            _checkResultContents = null;
            _totalResultType = CommonDef.KensaResultType.KensaResultNone;
        }

        /// <summary>
        /// Uses the passed record object as _Kensa and imports its results into new result
        /// contents. The grade is computed last because, for diet records, it reads the BMI held by
        /// the imported contents.
        /// </summary>
        public void Create(KensaModel kensa, IEnumerable<KensaResultModel> kensaResults, bool isJP, bool isLifeStyleCategory = true)
        {
            _Kensa = kensa;

            _checkResultContents = new MstqHealthCheckResultContents();
            _checkResultContents.Sex = _Kensa.Sex;
            _checkResultContents._isLifeStyleCategory = isLifeStyleCategory;

            _checkResultContents.ImportModel(kensaResults);
            _totalResultType = CheckAllResultTypes();
        }

        /// <summary>
        /// Builds a record not tied to a user (UserId -1) and gives it a kit id one higher than the
        /// last stored local record's. For example, a last QR code of "7" gives "8", and no stored
        /// records gives "1".
        /// </summary>
        public void CreateLocal(string kensaKind, IEnumerable<KensaResultModel> kensaResults, int sex = 0)
        {
            // results
            IEnumerable<KensaModel> stores = SQLiteClient.getInstance().GetKensaInfo(-1);
            _Kensa = new KensaModel();

            _Kensa.UserId = -1;
            _Kensa.TestKind = kensaKind;
            _Kensa.IsUnread = true;
            if (stores.Count() == 0)
            {
                _Kensa.QRcode = "1";
            }
            else
            {
                string kitId = stores.Last().QRcode;
                // int.Parse throws if the last stored QR code is not an integer string.
                int kitIdNo = int.Parse(kitId);
                kitIdNo++;

                _Kensa.QRcode = kitIdNo.ToString();
            }

            _checkResultContents = new MstqHealthCheckResultContents();

            // Each result is stamped with the new kit id before import, so results and record
            // share the same QR code.
            for (int i = 0; i < kensaResults.Count(); i++)
            {
                kensaResults.ElementAt(i).QRcode = _Kensa.QRcode;
            }

            _checkResultContents.Sex = sex;
            // Unlike the second Create overload, the lifestyle flag is not chosen by the caller
            // here; it is always true.
            _checkResultContents._isLifeStyleCategory = true;
            _checkResultContents.ImportModel(kensaResults);

            _totalResultType = CheckAllResultTypes();
        }

        public DateTime GetKensaDate()
        {
            if (_Kensa != null)
            {
                return _Kensa.TestEndDate;
            }
            else
            {
                // DateTime(0) is DateTime.MinValue, returned when no record exists.
                return new DateTime(0);
            }
        }

        private bool CheckLifestyleCategory(string testkind, int sex, bool isJP)
        {
            bool retValue = false;

            return retValue;
        }

        /// <summary>
        /// Like GetKensaKind and GetIsUnread, this falls back to null or false when no record
        /// exists.
        /// </summary>
        public string GetKensaKitId()
        {
            if (_Kensa != null)
            {
                return _Kensa.QRcode;
            }
            else
            {
                return null;
            }
        }

        public string GetKensaKind()
        {
            if (_Kensa != null)
            {
                return _Kensa.TestKind;
            }
            else
            {
                return null;
            }
        }

        public bool GetIsUnread()
        {
            if (_Kensa != null)
            {
                return _Kensa.IsUnread;
            }
            else
            {
                return false;
            }
        }

        public CommonDef.KensaResultType GetKensaResultType()
        {
            return _totalResultType;
        }

        /// <summary>
        /// Height, weight and sex live in both the record and the result contents; each copy is
        /// updated only if that object exists.
        /// </summary>
        public void SetHeight(double height)
        {
            if (_Kensa != null)
            {
                _Kensa.Height = height;
            }

            if (_checkResultContents != null)
            {
                _checkResultContents.Height = height;
            }
        }

        public void SetWeight(double weight)
        {
            if (_Kensa != null)
            {
                _Kensa.Weight = weight;
            }

            if (_checkResultContents != null)
            {
                _checkResultContents.Weight = weight;
            }
        }

        public void SetKensaDate(DateTime date)
        {
            if(_Kensa != null)
            {
                _Kensa.TestEndDate = date;
            }
        }

        /// <summary>
        /// Returns -1 when there is no record, which is the same id CreateLocal assigns to local
        /// records.
        /// </summary>
        public long GetUserId()
        {
            long retValue = -1;
            if (_Kensa != null)
            {
                retValue = _Kensa.UserId;
            }

            return retValue;
        }

        /// <summary>
        /// These record-only setters do nothing when no record exists.
        /// </summary>
        public void SetIsDrank(int drink)
        {
            if (_Kensa != null)
            {
                _Kensa.IsDrank = drink;
            }
        }

        public void SetIsSmoking(int smoking)
        {
            if (_Kensa != null)
            {
                _Kensa.IsSmoking = smoking;
            }
        }

        public void SetIsUnread(bool unread)
        {
            if (_Kensa != null)
            {
                _Kensa.IsUnread = unread;
            }
        }

        public void SetTakingMedicine(string medicine)
        {
            if (_Kensa != null)
            {
                _Kensa.TakingMedicine = medicine;
            }
        }


        public void SetSex(int sexType)
        {
            if (_Kensa != null)
            {
                _Kensa.Sex = sexType;
            }

            if (_checkResultContents != null)
            {
                _checkResultContents.Sex = sexType;
            }
        }

        /// <summary>
        /// The new code is written to the record, then every result is exported, restamped and
        /// reimported so the results keep matching the record.
        /// </summary>
        public void SetQrCode(string qrCode)
        {
            if (_Kensa != null)
            {
                _Kensa.QRcode = qrCode;
            }

            if (_checkResultContents != null)
            {
                IEnumerable<KensaResultModel> results = _checkResultContents.ExportModel();
                for (int i = 0; i < results.Count(); i++)
                {
                    results.ElementAt(i).QRcode = qrCode;
                }

                // Reimporting forces the lifestyle flag to true, replacing whatever value the
                // second Create overload set.
                _checkResultContents._isLifeStyleCategory = true;
                _checkResultContents.ImportModel(results);
            }
        }

        // メイン判定結果を取得する
        public CommonDef.KensaResultType CheckAllResultTypes()
        {
            // Medical checkup delivery results
            if (_Kensa.TestKind.Equals(Resources.Msg_MedicalCheckRegist))
            {
                // Medical checkup registrations are always graded A.
                return CommonDef.KensaResultType.KensaResultA;
            }
            // result of diet record
            else if (_Kensa.TestKind.Equals(Resources.Msg_DietRecord))
            {
                // Diet records are graded from the BMI held by the result contents, so those
                // contents must have been created by a results-importing Create.
                return CommonDef.CheckBMIResultTypeValue(_checkResultContents.BMI);
            }
            // Experience check / False advertisement secondary sales prevention check / Soubaku CM
            else
            {
                // All other test kinds are also graded A.
                return CommonDef.KensaResultType.KensaResultA;
            }
        }

        /// <summary>
        /// Follows the same branches as CheckAllResultTypes; only diet records produce a nonzero
        /// percent, computed from BMI for the requested grade.
        /// </summary>
        public int CheckResultPercent(CommonDef.KensaResultType type)
        {
            // Medical checkup delivery results
            if (_Kensa.TestKind.Equals(Resources.Msg_MedicalCheckRegist))
            {
                return 0;
            }
            // result of diet record
            else if (_Kensa.TestKind.Equals(Resources.Msg_DietRecord))
            {
                return CommonDef.CheckBMIResultPercentValue(_checkResultContents.BMI, type);
            }
            // Experience check / False advertisement secondary sales prevention check / Soubaku CM
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Delegates to the result contents, which must be non-null, so the record must have come
        /// from a results-importing Create.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ResultListItem> GetEnableResultListItems()
        {
            return _checkResultContents.GetEnableResults();
        }

        #endregion

   }

}
