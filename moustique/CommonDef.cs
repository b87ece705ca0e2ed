/*
 * Holds shared constants for error codes, test kinds, result grades, setting screens, lab item
 * codes and REST endpoints, plus static helpers that translate between codes, display names and
 * page names. Most conversion methods accept a MasterDataDto: when one is given they query its
 * test item, country or test kind tables and pick the Japanese or English column by a flag; when
 * it is null they fall back to fixed tables built from the constants here and to localized
 * Resources strings. Two code lookup dictionaries are built on first use and kept for the life of
 * the process. The remaining helpers grade BMI values and place them in buckets, round and format
 * lab values by item, match setting types to page names, check password and email input, and ask
 * the platform for network availability through DependencyService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace moustique
{
	/// <summary>
	/// Every member is static, so all callers share the same constants and the same two lazily
	/// built dictionaries; nothing else is stored between calls.
	/// </summary>
	public static class CommonDef
	{
        /// <summary>
        /// Maps each lab item code to an index from 0 to 31 that CodeToItemName switches on. It
        /// stays null until the first call made without master data, then is reused by every later
        /// call.
        /// </summary>
        static Dictionary<string, int> _CodeToItemNameDictionary;
        /// <summary>
        /// Holds the same code-to-index pairs as the item-name table but is built separately, on
        /// the first call to CodeToKindType. A new item code needs an entry in both dictionaries
        /// and a case in both switches to resolve in both methods.
        /// </summary>
        static Dictionary<string, int> _CodeToKindTypeDictionary;
        static Dictionary<string, int> _KindTypeToCodeDictionary;

        /// <summary>
        /// Error result codes. Every value is negative and no two are equal, so one int can carry
        /// any of them.
        /// </summary>
        public static readonly int MstqErrNeverLogin = -1;
		public static readonly int MstqErrInvalidToken = -2;
        public static readonly int MstqErrLoginFailed = -3;
        public static readonly int MstqErrNotConnectedNetwork = -4;
		public static readonly int MstqErrLogoffFailed = -5;
		public static readonly int MstqErrMailUpdateFailed = -10;
		public static readonly int MstqErrPasswordFailed = -11;
		public static readonly int MstqErrPasswordResetFailed= -12;
		public static readonly int MstqErrNoMailAddress = -20;
		public static readonly int MstqErrServerMaintenance = -50;
		public static readonly int MstqErrServerFailed = -99;

		/// <summary>
		/// Test kind codes kept as strings. Without master data, CodeToTestKind compares them by
		/// string equality and TestKindToCode returns them. With master data, codes are parsed with
		/// int.Parse and compared to test kind Ids, so a code passed on that path must be a decimal
		/// integer.
		/// </summary>
		public static readonly string MstqTestKindLS14 = "1";
		public static readonly string MstqTestKindCancerCheck = "2";
		public static readonly string MstqTestKindHepatitis = "3";
		public static readonly string MstqTestKindLS10 = "4";
		public static readonly string MstqTestKindCho = "5";
		public static readonly string MstqTestKindDiabetes = "6";
		public static readonly string MstqTestKindLiver = "7";
		public static readonly string MstqTestKindUA = "8";
		public static readonly string MstqTestKindRenal = "9";
		public static readonly string MstqTestKindTumor3m = "11";
		public static readonly string MstqTestKindTumor3f = "12";
		public static readonly string MstqTestKindTumor4m = "13";
		public static readonly string MstqTestKindTumor4f = "14";
        public static readonly string MstqTestKindB_C_Hepa = "15";
        public static readonly string MstqTestKindLS13 = "16";
		public static readonly string MstqTestKindPylori = "";
		public static readonly string MstqTestKindInfection = "";
		public static readonly string MstqTestKindThyroid = "";
		public static readonly string MstqTestKindAllergy = "";
		/// <summary>
		/// Diet and medical check codes sit apart from the numbered lab test kinds and map to
		/// top-menu resource names instead of Kensa_item names.
		/// </summary>
		public static readonly string MstqTestKindDiet = "100";
		public static readonly string MstqTestKindMedicalCheck = "101";

        //カテゴリ
        public enum KensaCategorize
        {
            KensaCatLifeStyle = 0,
            KensaCatInfection = 1,
            KensaCatTumor = 2,
            KensaCatBiochemistry = 3,
            KensaCatDiet = 4,
            KensaCatMedicalCheck = 5
        }

		//当日判定結果
		public enum KensaResultType
		{
			/// <summary>
			/// Only None is given a value, 0; the rest count up in order, so A is 1, B_Lower 2 and
			/// D_Upper 7. CheckBMIResultTypeValue only ever produces None, A, C_Lower or C_Upper.
			/// </summary>
			KensaResultNone = 0,
			KensaResultA,
			KensaResultB_Lower,
			KensaResultB_Upper,
			KensaResultC_Lower,
			KensaResultC_Upper,
			KensaResultD_Lower,
			KensaResultD_Upper
		}

		//検査ステータス
		public enum KensaStatus
		{
			/// <summary>
			/// Values run from 0 to 8 in declaration order, so inserting a member in the middle
			/// shifts the numeric value of every later member.
			/// </summary>
			KensaApplying = 0,
			KensaInspection,
			KensaComplete,
			KensaCancel,
			KensaDefect,
			KensaSampleShortage,
			KensaHemolysis,
			KensaAggregation,
			KensaNoInspection
		}

		//設定画面用定義
		public static readonly int MstqSettingTypeMail = 100000;
		public static readonly int MstqSettingTypePassword = 100001;
		public static readonly int MstqSettingTypeChgMail = 100003;
		public static readonly int MstqSettingTypeReset = 200000;
		public static readonly int MstqSettingTypeAboutApp = 300000;
		public static readonly int MstqSettingTypeHelp = 300001;
		public static readonly int MstqSettingTypeTutorial = 300002;
		public static readonly int MstqSettingTypeLogin = 300003;
		public static readonly int MstqSettingTypeAccount = 300004;
		public static readonly int MstqSettingTypePush = 400000; 
		public static readonly int MstqSettingTypeBack = 900000;
        /// <summary>
        /// Never assigned, so it holds the int default 0. PageNameToSettingType returns it for any
        /// page name it does not know.
        /// </summary>
        public static readonly int MstqSettingTypeNone;

		/// <summary>
		/// Page names paired with the setting types above by IsCurrentSetting,
		/// SettingTypeToPageName and PageNameToSettingType. All three compare them with ordinal,
		/// case-sensitive string equality, so the text must match exactly.
		/// </summary>
		public static readonly string MstqSettingPageNameMail = "";
		public static readonly string MstqSettingPageNamePassword = "ChangeSettingPassPage";
		public static readonly string MstqSettingPageNameChgMail = "ChangeSettingMailPage";
		public static readonly string MstqSettingPageNameReset = "ResetPage";
		public static readonly string MstqSettingPageNameAboutApp = "ExplanationAboutAppPage";
		public static readonly string MstqSettingPageNameHelp = "HelpPage";
		public static readonly string MstqSettingPageNameTutorial = "SettingTutorialPage";
		public static readonly string MstqSettingPageNameLogin = "LoginPage";
		public static readonly string MstqSettingPageNameAccount = "CreateAccountPage";

		//検査項目コード
		public static readonly string MstqGlucose = "00001300000000";
		public static readonly string MstqHbA1c = "00001400000000";
		public static readonly string MstqTotalCholesterol = "00000600000000";
		public static readonly string MstqHDLCholesterol = "00000800000000";
		public static readonly string MstqLDLCholesterol = "00000900000000";
		public static readonly string MstqTriglyceride = "00000700000000";
		public static readonly string MstqUricAcid = "00001200000000";
		public static readonly string MstqCreatinine = "00001100000000";
		public static readonly string MstqBloodUreaNitrogen = "00001000000000";
		public static readonly string MstqTotalProtein = "00000100000000";
		public static readonly string MstqAlbumin = "00000200000000";
		public static readonly string MstqGOTAST = "00000300000000";
		public static readonly string MstqGPTALT = "00000400000000";
		public static readonly string MstqGammaGTP = "00000500000000";
        public static readonly string MstqCEA = "00020600000000";
        public static readonly string MstqCA19_9 = "00020800000000";
        public static readonly string MstqPSA = "00020700000000";
        public static readonly string MstqCA15_3 = "00021000000000";
        public static readonly string MstqCA125 = "00020900000000";
        public static readonly string MstqAFP = "00020500000000";
        public static readonly string MstqHBsAg = "00020100000000";
        public static readonly string MstqHCVAb = "00020200000000";
        public static readonly string MstqTPAb = "00020300000000";
        public static readonly string MstqHIVAgAb = "00020400000000";

		//通信用定義
		public static readonly string HostUri = Environment.GetEnvironmentVariable("MSTQ_HOST_URI") ?? "https://mobile.service.example/";
		/// <summary>
		/// REST endpoint paths. Each one begins with a slash and a version segment.
		/// </summary>
		public static readonly string RestLogin = "/v1/login";
		public static readonly string RestLogout = "/v1/logout";
		public static readonly string RestGetUser = "/v1/user";
		public static readonly string RestChangePassword = "/v1/change";
		public static readonly string RestReset = "/v1/reset";
		public static readonly string RestMaster = "/v1/master";
		public static readonly string RestSync = "/v1/sync";
		public static readonly string RestRegistDevice = "/v1/registdevice";
		public static readonly string RestRegistUserDevice = "/v1/registuserdevice";
        public static readonly string InfoList = "/v1/infolist";
        /// <summary>
        /// Content type, header names and language values for HTTP requests. The token travels in
        /// the X-Auth-Token header, and Accept-Language carries one of the two language tags below.
        /// </summary>
        public static readonly string ContentTypeStr = "application/json"; 
        public static readonly string TokenKeyStr = "X-Auth-Token";
        public static readonly string LanguageKeyStr = "Accept-Language";
        public static readonly string LanguageEn = "en";
        public static readonly string LanguageJp = "ja";
        public static readonly string CultureInfoNameJP = "ja-JP";

        /// <summary>
        ///     指定したCodeから結果の項目名を取得
        /// </summary>
        /// <returns>結果の項目名</returns>
        /// <param name="code">Code値</param>
        /// <param name="isJp">Is JPを判定する</param>
        /// <param name="masters"></param>
        public static string CodeToItemName(string code, bool isJp, MasterDataDto masters = null)
        {
            // Turns a lab item code into its display name. With master data it returns the
            // Japanese or English string of the matching row, chosen by isJp. Without master data
            // isJp is not used at all; the name comes from Resources and so follows the current
            // resource culture.
            var isMasterDataNonNull = (masters != null);
            if (isMasterDataNonNull)
            {
                // Deferred query over _testItemData. It only runs when First is called below,
                // which throws InvalidOperationException if no row's Code equals code, and a row
                // whose Code is null throws NullReferenceException.
                var item = (from x in masters._testItemData where x.Code.Equals(code) select x);
                if (item != null)
                {
                    // Only one branch of the conditional calls First, so the query is enumerated
                    // once. When several rows share a code, the first row in table order wins.
                    return isJp ? item.First().JpString : item.First().EnString;
                }
            }
            else
            {
                // Built on the first call without master data and then shared. The capacity of 32
                // equals the number of entries, indices 0 through 31.
                if (_CodeToItemNameDictionary == null)
                {
                    _CodeToItemNameDictionary = new Dictionary<string, int>(32) {
                        {MstqTotalProtein, 0},
                        {MstqAlbumin, 1},
                        {MstqGOTAST, 2},
                        {MstqGPTALT, 3},
                        {MstqGammaGTP, 4},
                        {MstqTotalCholesterol, 5},
                        {MstqTriglyceride, 6},
                        {MstqHDLCholesterol, 7},
                        {MstqLDLCholesterol, 8},
                        {MstqBloodUreaNitrogen, 9},
                        {MstqCreatinine, 10},
                        {MstqUricAcid, 11},
                        {MstqGlucose, 12},
                        {MstqHbA1c, 13},
                        {"00001500000000", 14},
                        {"00001600000000", 15},
                        {"00001700000000", 16},
                        {"00001800000000", 17},
                        {"00001900000000", 18},
                        {"00002000000000", 19},
                        {MstqHBsAg, 20},
                        {MstqHCVAb, 21},
                        {MstqTPAb, 22},
                        {MstqHIVAgAb, 23},
                        {MstqAFP, 24},
                        {MstqCEA, 25},
                        {MstqPSA, 26},
                        {MstqCA19_9, 27},
                        {MstqCA125, 28},
                        {MstqCA15_3, 29},
                        {"00100100000000", 30},
                        {"00100200000000", 31}
                    };
                }
                // A null key would make TryGetValue throw ArgumentNullException, so a null code
                // skips the lookup and falls through to the empty-string result.
                if (code != null)
                {
                    int v;
                    if (_CodeToItemNameDictionary.TryGetValue(code, out v))
                    {
                        // The index only picks a Resources string. For example, MstqCreatinine
                        // maps to 10 and returns Resources.Msg_Creatinine. An index added to the
                        // dictionary without a matching case here falls through to string.Empty.
                        switch (v)
                        {
                            /*
                             * 0	00000100000000	Total Protein	TP
                             * 1	00000200000000	Albumin	ALB
                             * 2	00000300000000	Aspartate Aminotransferase / Glutamic Oxaloacetic Transaminase	AST / GOT
                             * 3	00000400000000	Alanine Aminotransferase / Glutamic-Pyruvic Transaminase	ALT / GPT
                             * 4	00000500000000	γ-glutamyl Transpeptidase	γ-GT
                             * 5	00000600000000	Total Cholesterol	T-Chol
                             * 6	00000700000000	Triglyceride	TG
                             * 7	00000800000000	HDL cholesterol	HDL-C
                             * 8	00000900000000	LDL Cholesterol	LDL-C
                             * 9	00001000000000	Blood Urea Nitrogen	BUN
                             * 10	00001100000000	Creatinine	Cr
                             * 11	00001200000000	Uric Acid	UA
                             * 12	00001300000000	Glucose	Glu
                             * 13	00001400000000	Hemoglobin A1c	HbA1c
                             * 14	00001500000000	Alkaline Phosphatase	ALP
                             * 15	00001600000000	Amylase	AMY
                             * 16	00001700000000	Creatine Kinase	CK
                             * 17	00001800000000	Lactate Dehydrogenase	LD
                             * 18	00001900000000	Total Bilirubin	T-bil
                             * 19	00002000000000	Cholinesterase	ChE
                             * 20	00020100000000	Hepatitis B surface Antigen	HBs-Ag
                             * 21	00020200000000	Anti-Hepatitis C virus antibody	HCV-Ab
                             * 22	00020300000000	Anti-Treponema pallidum Antibody	TPAb
                             * 23	00020400000000	HIV Ag-Ab Combination	HIV Ag-Ab
                             * 24	00020500000000	α-fetoprotein	AFP
                             * 25	00020600000000	Carcinoembryonic Antigen	CEA
                             * 26	00020700000000	Prostatic specific Antigen	PSA
                             * 27	00020800000000	Carbohydrate Antigen 19-9	CA19-9
                             * 28	00020900000000	Cancer Antigen 125	CA125
                             * 29	00021000000000	Cancer Antigen 153	CA15-3
                             * 30	00100100000000	Body Mass Index	BMI
                             * 31	00100200000000	Standard Weight	STDW
                             */
                            case 0: return Resources.Msg_TotalProtein;
                            case 1: return Resources.Msg_Albumin;
                            case 2: return Resources.Msg_GOTAST;
                            case 3: return Resources.Msg_GPTALT;
                            case 4: return Resources.Msg_GammaGTP;
                            case 5: return Resources.Msg_TotalCholesterol;
                            case 6: return Resources.Msg_Triglyceride;
                            case 7: return Resources.Msg_HDLCholesterol;
                            case 8: return Resources.Msg_LDLCholesterol;
                            case 9: return Resources.Msg_BloodUreaNitrogen;
                            case 10: return Resources.Msg_Creatinine;
                            case 11: return Resources.Msg_UricAcid;
                            case 12: return Resources.Msg_Glucose;
                            case 13: return Resources.Msg_HbA1c;
                            case 14: return Resources.Msg_ALP;
                            case 15: return Resources.Msg_AMY;
                            case 16: return Resources.Msg_CK;
                            case 17: return Resources.Msg_LD;
                            case 18: return Resources.Msg_TBli;
                            case 19: return Resources.Msg_ChE;
                            case 20: return Resources.Msg_HBsAg;
                            case 21: return Resources.Msg_HCVAb;
                            case 22: return Resources.Msg_TPAb;
                            case 23: return Resources.Msg_HIVAgAb;
                            case 24: return Resources.Msg_AFP;
                            case 25: return Resources.Msg_CEA;
                            case 26: return Resources.Msg_PSA;
                            case 27: return Resources.Msg_CA19_9;
                            case 28: return Resources.Msg_CA125;
                            case 29: return Resources.Msg_CA15_3;
                            case 30: return Resources.Msg_BMI;
                            case 31: return Resources.Msg_StdWeight;
                        }
                    }
                }
            }
            // Returned for null or unknown codes when no master data is given.
            return string.Empty;
        }

		/// <summary>
		/// 指定した結果の項目名からCodeを取得
		/// </summary>
		/// <returns>Code値</returns>
		/// <param name="itemName">Item name.</param>
		public static string ItemNameToCode(string itemName, MasterDataDto masters = null)
		{
            // Reverse of CodeToItemName. With master data a name in either language is accepted,
            // so the caller's display language does not matter. Without master data, itemName is
            // compared only with the Resources names of the current culture.
            bool f_masterDataNonNull = (masters != null);

            // 新規項目名
            if (f_masterDataNonNull)
            {
                // First throws InvalidOperationException when no row has a JpString or EnString
                // equal to itemName. A row whose JpString is null throws NullReferenceException
                // before its EnString is checked.
                var item = (from x in masters._testItemData where (x.JpString.Equals(itemName) || x.EnString.Equals(itemName)) select x);
                if (item != null)
                {
                    return item.First().Code;
                }
            }
            else
            {
                // The names are tried in order and the first equal resource string decides the
                // code. A null itemName throws NullReferenceException here. Items without a named
                // code field return literal codes that match the dictionary keys, so
                // CodeToItemName maps every result back to the same name.
                if (itemName.Equals(Resources.Msg_TotalProtein))
                {
                    return MstqTotalProtein;
                }
                else if (itemName.Equals(Resources.Msg_Albumin))
                {
                    return MstqAlbumin;
                }
                else if (itemName.Equals(Resources.Msg_GOTAST))
                {
                    return MstqGOTAST;
                }
                else if (itemName.Equals(Resources.Msg_GPTALT))
                {
                    return MstqGPTALT;
                }
                else if (itemName.Equals(Resources.Msg_GammaGTP))
                {
                    return MstqGammaGTP;
                }
                else if (itemName.Equals(Resources.Msg_TotalCholesterol))
                {
                    return MstqTotalCholesterol;
                }
                else if (itemName.Equals(Resources.Msg_Triglyceride))
                {
                    return MstqTriglyceride;
                }
                else if (itemName.Equals(Resources.Msg_HDLCholesterol))
                {
                    return MstqHDLCholesterol;
                }
                else if (itemName.Equals(Resources.Msg_LDLCholesterol))
                {
                    return MstqLDLCholesterol;
                }
                else if (itemName.Equals(Resources.Msg_BloodUreaNitrogen))
                {
                    return MstqBloodUreaNitrogen;
                }
                else if (itemName.Equals(Resources.Msg_Creatinine))
                {
                    return MstqCreatinine;
                }
                else if (itemName.Equals(Resources.Msg_UricAcid))
                {
                    return MstqUricAcid;
                }
                else if (itemName.Equals(Resources.Msg_Glucose))
                {
                    return MstqGlucose;
                }
                else if (itemName.Equals(Resources.Msg_HbA1c))
                {
                    return MstqHbA1c;
                }
                else if (itemName.Equals(Resources.Msg_ALP))
                {
                    return "00001500000000";
                }
                else if (itemName.Equals(Resources.Msg_AMY))
                {
                    return "00001600000000";
                }
                else if (itemName.Equals(Resources.Msg_CK))
                {
                    return "00001700000000";
                }
                else if (itemName.Equals(Resources.Msg_LD))
                {
                    return "00001800000000";
                }
                else if (itemName.Equals(Resources.Msg_TBli))
                {
                    return "00001900000000";
                }
                else if (itemName.Equals(Resources.Msg_ChE))
                {
                    return "00002000000000";
                }
                else if (itemName.Equals(Resources.Msg_HBsAg))
                {
                    return MstqHBsAg;
                }
                else if (itemName.Equals(Resources.Msg_HCVAb))
                {
                    return MstqHCVAb;
                }
                else if (itemName.Equals(Resources.Msg_TPAb))
                {
                    return MstqTPAb;
                }
                else if (itemName.Equals(Resources.Msg_HIVAgAb))
                {
                    return MstqHIVAgAb;
                }
                else if (itemName.Equals(Resources.Msg_AFP))
                {
                    return MstqAFP;
                }
                else if (itemName.Equals(Resources.Msg_CEA))
                {
                    return MstqCEA;
                }
                else if (itemName.Equals(Resources.Msg_PSA))
                {
                    return MstqPSA;
                }
                else if (itemName.Equals(Resources.Msg_CA19_9))
                {
                    return MstqCA19_9;
                }
                else if (itemName.Equals(Resources.Msg_CA125))
                {
                    return MstqCA125;
                }
                else if (itemName.Equals(Resources.Msg_CA15_3))
                {
                    return MstqCA15_3;
                }
                else if (itemName.Equals(Resources.Msg_BMI))
                {
                    return "00100100000000";
                }
                else if (itemName.Equals(Resources.Msg_StdWeight))
                {
                    return "00100200000000";
                }
            }
			// Returned when no master data is given and no resource name matches.
			return string.Empty;
		}

        /// <summary>
        ///     指定したCodeから結果コンテンツのKindType値を取得
        /// </summary>
        /// <returns>結果コンテンツのKindType値</returns>
        public static MstqHealthCheckResultContents.KensaKindType CodeToKindType(string code, MasterDataDto masters = null)
        {
            // Built on the first call, whether or not master data is passed, and kept afterwards.
            // Its entries are the same as the item-name dictionary's, and the shared index keeps
            // the two switches in step.
            if (_CodeToKindTypeDictionary == null)
            {
                _CodeToKindTypeDictionary = new Dictionary<string, int>(32) {
                    {MstqTotalProtein, 0},
                    {MstqAlbumin, 1},
                    {MstqGOTAST, 2},
                    {MstqGPTALT, 3},
                    {MstqGammaGTP, 4},
                    {MstqTotalCholesterol, 5},
                    {MstqTriglyceride, 6},
                    {MstqHDLCholesterol, 7},
                    {MstqLDLCholesterol, 8},
                    {MstqBloodUreaNitrogen, 9},
                    {MstqCreatinine, 10},
                    {MstqUricAcid, 11},
                    {MstqGlucose, 12},
                    {MstqHbA1c, 13},
                    {"00001500000000", 14},
                    {"00001600000000", 15},
                    {"00001700000000", 16},
                    {"00001800000000", 17},
                    {"00001900000000", 18},
                    {"00002000000000", 19},
                    {MstqHBsAg, 20},
                    {MstqHCVAb, 21},
                    {MstqTPAb, 22},
                    {MstqHIVAgAb, 23},
                    {MstqAFP, 24},
                    {MstqCEA, 25},
                    {MstqPSA, 26},
                    {MstqCA19_9, 27},
                    {MstqCA125, 28},
                    {MstqCA15_3, 29},
                    {"00100100000000", 30},
                    {"00100200000000", 31}
                };
            }
            // A null code skips the lookup, because TryGetValue would throw ArgumentNullException
            // on a null key.
            if (code != null)
            {
                int v;
                if (_CodeToKindTypeDictionary.TryGetValue(code, out v))
                {
                    // Turns the index into an enum member. For example, MstqHbA1c maps to 13 and
                    // returns KensaKindA1C, and the literal code for standard weight maps to 31
                    // and returns KensaKindSTDW.
                    switch (v)
                    {
                        /*
                 * 0	TP
                 * 1	ALU
                 * 2	GOT
                 * 3	GPT
                 * 4	gGTP
                 * 5	TCH
                 * 6	TRG
                 * 7	HDL
                 * 8	LDL
                 * 9	BUN
                 * 10	CRE
                 * 11	UA
                 * 12	GLU
                 * 13	A1C
                 * 14	ALP
                 * 15	AMY
                 * 16	CK
                 * 17	LD
                 * 18	TBli
                 * 19	ChE
                 * 20	HBsAg
                 * 21	HCVAb
                 * 22	TPAb
                 * 23	HIVAgAb
                 * 24	AFP
                 * 25	CEA
                 * 26	PSA
                 * 27	CA19_9
                 * 28	CA125
                 * 29	CA15_3
                 * 30	BMI
                 * 31	STDW
                 */
                        case 0: return MstqHealthCheckResultContents.KensaKindType.KensaKindTP;
                        case 1: return MstqHealthCheckResultContents.KensaKindType.KensaKindALU;
                        case 2: return MstqHealthCheckResultContents.KensaKindType.KensaKindGOT;
                        case 3: return MstqHealthCheckResultContents.KensaKindType.KensaKindGPT;
                        case 4: return MstqHealthCheckResultContents.KensaKindType.KensaKindgGTP;
                        case 5: return MstqHealthCheckResultContents.KensaKindType.KensaKindTCH;
                        case 6: return MstqHealthCheckResultContents.KensaKindType.KensaKindTRG;
                        case 7: return MstqHealthCheckResultContents.KensaKindType.KensaKindHDL;
                        case 8: return MstqHealthCheckResultContents.KensaKindType.KensaKindLDL;
                        case 9: return MstqHealthCheckResultContents.KensaKindType.KensaKindBUN;
                        case 10: return MstqHealthCheckResultContents.KensaKindType.KensaKindCRE;
                        case 11: return MstqHealthCheckResultContents.KensaKindType.KensaKindUA;
                        case 12: return MstqHealthCheckResultContents.KensaKindType.KensaKindGLU;
                        case 13: return MstqHealthCheckResultContents.KensaKindType.KensaKindA1C;
                        case 14: return MstqHealthCheckResultContents.KensaKindType.KensaKindALP;
                        case 15: return MstqHealthCheckResultContents.KensaKindType.KensaKindAMY;
                        case 16: return MstqHealthCheckResultContents.KensaKindType.KensaKindCK;
                        case 17: return MstqHealthCheckResultContents.KensaKindType.KensaKindLD;
                        case 18: return MstqHealthCheckResultContents.KensaKindType.KensaKindTBli;
                        case 19: return MstqHealthCheckResultContents.KensaKindType.KensaKindChE;
                        case 20: return MstqHealthCheckResultContents.KensaKindType.KensaKindHBsAg;
                        case 21: return MstqHealthCheckResultContents.KensaKindType.KensaKindHCVAb;
                        case 22: return MstqHealthCheckResultContents.KensaKindType.KensaKindTPAb;
                        case 23: return MstqHealthCheckResultContents.KensaKindType.KensaKindHIVAgAb;
                        case 24: return MstqHealthCheckResultContents.KensaKindType.KensaKindAFP;
                        case 25: return MstqHealthCheckResultContents.KensaKindType.KensaKindCEA;
                        case 26: return MstqHealthCheckResultContents.KensaKindType.KensaKindPSA;
                        case 27: return MstqHealthCheckResultContents.KensaKindType.KensaKindCA19_9;
                        case 28: return MstqHealthCheckResultContents.KensaKindType.KensaKindCA125;
                        case 29: return MstqHealthCheckResultContents.KensaKindType.KensaKindCA15_3;
                        case 30: return MstqHealthCheckResultContents.KensaKindType.KensaKindBMI;
                        case 31: return MstqHealthCheckResultContents.KensaKindType.KensaKindSTDW;
                    }
                }
            }
            // Returned for null codes, unknown codes, and any index that has no case above.
            return MstqHealthCheckResultContents.KensaKindType.KensaKindNone;
        }
        //=============================================
        /// <summary>
        ///     Countryコードからローカライズ言語の国名を取る
        /// </summary>
        /// <returns>言語リソースの国名</returns>
        /// <param name="code">Code.</param>
        /// <param name="isJP">Is JP.</param>
        public static string CodeToCountryName(string code, bool isJP, MasterDataDto masters = null)
        {
            // With master data the code must be a decimal integer: int.Parse throws
            // FormatException for other text and ArgumentNullException for null, and First throws
            // InvalidOperationException if no country row has that number.
            if (masters != null)
            {
                int countryCode = int.Parse(code);
                var country = (from x in masters._countryData where (x.CountryCode.Equals(countryCode)) select x);
                return isJP ? country.First().JpString : country.First().EnString;
            }
            
            // Without master data every code, even one that is null or not a number, gives the
            // Japan name, in the language chosen by isJP.
            return isJP ? "日本" : "Japan";
        }

        /// <summary>
        ///     ローカライズ言語の国名からCountryコードを取る
        /// </summary>
        /// <returns>Countryコード</returns>
        /// <param name="countryName">言語リソースの国名</param>
        public static string CountryNameToCode(string countryName, MasterDataDto masters = null)
        {
            // Matches the name against both language columns. First throws
            // InvalidOperationException when no country row matches.
            if (masters != null)
            {
                var country = (from x in masters._countryData where (x.EnString.Equals(countryName) || x.JpString.Equals(countryName)) select x);
                return country.First().CountryCode.ToString();
            }
                
            // Without master data every name, including null, maps to this single code.
            return "392"; //ISO3166:392  Japan
        }

        /// <summary>
        ///     検査種類コードから言語リソースの検査種類を取る 
        /// </summary>
        /// <returns>言語リソースの検査種類</returns>
        /// <param name="code">Code.</param>
        /// <param name="isJP">Is JP.</param>
        public static string CodeToTestKind(string code, bool isJP, MasterDataDto masters = null)
        {
            // Null or empty codes return an empty string before either branch runs, so neither the
            // constant comparisons nor int.Parse ever see them.
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            if (masters == null)
            {
                // Compared in order against the test kind constants with string equality; the
                // first constant that matches decides the resource name returned.
                if (code.Equals(MstqTestKindLS14))
                {
                    return Resources.Kensa_item_ls_14;
                }
                else if (code.Equals(MstqTestKindCancerCheck))
                {
                    return Resources.Kensa_item_tm_6;
                }
                else if (code.Equals(MstqTestKindInfection))
                {
                    return Resources.Kensa_item_hepa;
                }
                else if (code.Equals(MstqTestKindHepatitis))
                {
                    return Resources.Kensa_item_hepa;
                }
                else if (code.Equals(MstqTestKindLS10))
                {
                    return Resources.Kensa_item_ls_10;
                }
                else if (code.Equals(MstqTestKindCho))
                {
                    return Resources.Kensa_item_cho;
                }
                else if (code.Equals(MstqTestKindDiabetes))
                {
                    return Resources.Kensa_item_diabetes;
                }
                else if (code.Equals(MstqTestKindLiver))
                {
                    return Resources.Kensa_item_liver;
                }
                else if (code.Equals(MstqTestKindRenal))
                {
                    return Resources.Kensa_item_reanl;
                }
                else if (code.Equals(MstqTestKindUA))
                {
                    return Resources.Kensa_item_ua;
                }
                else if (code.Equals(MstqTestKindTumor3m))
                {
                    return Resources.Kensa_item_tm3m;
                }
                else if (code.Equals(MstqTestKindTumor3f))
                {
                    return Resources.Kensa_item_tm3f;
                }
                else if (code.Equals(MstqTestKindTumor4m))
                {
                    return Resources.Kensa_item_tm4m;
                }
                else if (code.Equals(MstqTestKindTumor4f))
                {
                    return Resources.Kensa_item_tm4f;
                }
                else if (code.Equals(MstqTestKindPylori))
                {
                    return Resources.Kensa_item_pylori;
                }
                else if (code.Equals(MstqTestKindThyroid))
                {
                    return Resources.Kensa_item_thyroid;
                }
                else if (code.Equals(MstqTestKindInfection))
                {
                    return Resources.Kensa_item_infection;
                }
                else if (code.Equals(MstqTestKindAllergy))
                {
                    return Resources.Kensa_item_allergy;
                }
                else if (code.Equals(MstqTestKindDiet))
                {
                    // The diet and medical check kinds return top-menu resource names, and
                    // TestKindToCode maps those same names back to codes 100 and 101.
                    return Resources.Top_menu_diet;
                }
                else if (code.Equals(MstqTestKindMedicalCheck))
                {
                    return Resources.Top_menu_medical;
                }
                else if (code.Equals(MstqTestKindLS13))
                {
                    return Resources.Kensa_item_ls_13;
                }
                else if (code.Equals(MstqTestKindB_C_Hepa))
                {
                    return Resources.Kensa_item_B_C_Hepa;
                }
            }
            else
            {
                // int.Parse runs inside the filter once per row. A code that is not a number
                // throws FormatException at the first row, while an empty table never parses and
                // First throws InvalidOperationException instead.
                var testKindData = (from x in masters._testKindData where (x.Id == int.Parse(code)) select x);
                // isJP picks the language column of the first row whose Id equals the parsed code.
                if (isJP)
                {
                    return testKindData.First().JpString;
                }
                return testKindData.First().EnString;
            }
            // Reached without master data when no constant equals the code.
            return string.Empty;
        }

        /// <summary>
        ///     言語リソースの検査種類から検査種類コードを取る
        /// </summary>
        /// <returns>検査種類コード</returns>
        /// <param name="testkind">言語リソースの検査種類</param>
        public static string TestKindToCode(string testkind, MasterDataDto masters = null, int sex = 0)
        {
            // Null or empty names return an empty code before any comparison.
            if (string.IsNullOrEmpty(testkind))
            {
                return string.Empty;
            }

            if (masters == null)
            {
                // Order matters because the first match wins. The tumor names that carry no sex
                // are tested before the explicitly male and female names, and only they look at
                // the sex argument.
                if (testkind.Equals(Resources.Kensa_item_ls_14))
                {
                    return MstqTestKindLS14;
                }
                else if (testkind.Equals(Resources.Kensa_item_tm_6))
                {
                    return MstqTestKindCancerCheck;
                }
                else if (testkind.Equals(Resources.Kensa_item_ls_10))
                {
                    return MstqTestKindLS10;
                }
                else if (testkind.Equals(Resources.Kensa_item_cho))
                {
                    return MstqTestKindCho;
                }
                else if (testkind.Equals(Resources.Kensa_item_diabetes))
                {
                    return MstqTestKindDiabetes;
                }
                else if (testkind.Equals(Resources.Kensa_item_liver))
                {
                    return MstqTestKindLiver;
                }
                else if (testkind.Equals(Resources.Kensa_item_ua))
                {
                    return MstqTestKindUA;
                }
                else if (testkind.Equals(Resources.Kensa_item_reanl))
                {
                    return MstqTestKindRenal;
                }
                else if (testkind.Equals(Resources.Kensa_item_tm3))
                {
                    // A sex of 0 selects the male code; any other value, not only 1, selects the
                    // female code. For example, Kensa_item_tm3 with sex 2 returns
                    // MstqTestKindTumor3f.
                    if (sex == 0)
                    {
                        return MstqTestKindTumor3m;
                    }
                    else
                    {
                        return MstqTestKindTumor3f; // 110 src 検査項目を男/女の判別ができるよう変更
                    }
                }
                else if (testkind.Equals(Resources.Kensa_item_tm3m))
                {
                    return MstqTestKindTumor3m;
                }
                else if (testkind.Equals(Resources.Kensa_item_tm3f))
                {
                    return MstqTestKindTumor3f;
                }
                else if (testkind.Equals(Resources.Kensa_item_tm4))
                {
                    // Same rule as the three-item tumor kind: 0 gives MstqTestKindTumor4m and any
                    // other value gives MstqTestKindTumor4f.
                    if (sex == 0)
                    {
                        return MstqTestKindTumor4m;
                    }
                    else
                    {
                        return MstqTestKindTumor4f; // 110 src 検査項目を男/女の判別ができるよう変更
                    }
                }
                else if (testkind.Equals(Resources.Kensa_item_tm4m))
                {
                    return MstqTestKindTumor4m;
                }
                else if (testkind.Equals(Resources.Kensa_item_tm4f))
                {
                    return MstqTestKindTumor4f;
                }
                else if (testkind.Equals(Resources.Kensa_item_hepa))
                {
                    return MstqTestKindHepatitis;
                }
                else if (testkind.Equals(Resources.Kensa_item_pylori))
                {
                    return MstqTestKindPylori;
                }
                else if (testkind.Equals(Resources.Top_menu_diet))
                {
                    return MstqTestKindDiet;
                }
                else if (testkind.Equals(Resources.Top_menu_medical))
                {
                    return MstqTestKindMedicalCheck;
                }
                else if (testkind.Equals(Resources.Kensa_item_ls_13) || testkind.Equals(Resources.Kensa_item_ls_13_))
                {
                    // Two resource names, Kensa_item_ls_13 and Kensa_item_ls_13_, both map to this
                    // code.
                    return MstqTestKindLS13;
                }
                else if (testkind.Equals(Resources.Kensa_item_B_C_Hepa))
                {
                    return MstqTestKindB_C_Hepa;
                }
            }
            else
            {
                // With master data the sex argument is ignored. The Id of the first row whose
                // English or Japanese string equals testkind is returned as text, and First throws
                // InvalidOperationException if nothing matches.
                var code = (from x in masters._testKindData where (x.EnString.Equals(testkind) || x.JpString.Equals(testkind)) select x);
                return code.First().Id.ToString();
            }
            // Reached without master data when no resource name matches.
            return string.Empty;
        }

        /// <summary>
        ///     検査タイプコードから言語リソースの検査項目を取る 
        /// </summary>
        /// <returns>言語リソースの検査項目</returns>
        /// <param name="code">検査タイプコード.</param>
        /// <param name="isJP">Is JP.</param>
        public static string CodeToTestCategory(string code, bool isJP, MasterDataDto masters)
        {
            // Unlike CodeToTestKind there is no fixed fallback table. A null or empty code, or
            // missing master data, gives an empty string.
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            if (masters == null)
            {
                return string.Empty;
            }

            // Same lookup as the master-data branch of CodeToTestKind, by integer Id over
            // _testKindData, and it fails in the same two ways: FormatException for a non-numeric
            // code and InvalidOperationException when no Id matches.
            var patternItemData = (from x in masters._testKindData where (x.Id == int.Parse(code)) select x);
            if (isJP)
            {
                return patternItemData.First().JpString;
            }
            return patternItemData.First().EnString;
        }

        /// <summary>
        ///     言語リソースの検査項目から検査タイプコードを取る
        /// </summary>
        /// <returns>検査タイプコード</returns>
        /// <param name="testCategory">言語リソースの検査項目</param>
        public static string TestCategoryToCode(string testCategory, MasterDataDto masters)
        {
            // Null or empty text, or missing master data, gives an empty code, so this method
            // depends entirely on the master tables.
            if (string.IsNullOrEmpty(testCategory))
            {
                return string.Empty;
            }

            if (masters == null)
            {
                return string.Empty;
            }

            // Matches either language column and returns the first matching Id as decimal text.
            // First throws InvalidOperationException when nothing matches.
            var testCode = (from x in masters._testKindData where (x.EnString.Equals(testCategory) || x.JpString.Equals(testCategory)) select x);
            return testCode.First().Id.ToString();
        }
        //======================================
        /// <summary>
        /// BMIの判定値が既定値内に収まっているかを判定
        /// </summary>
        /// <returns>判定結果タイプ</returns>
        /// <param name="checkResultValue">BMIの判定値</param>
        public static CommonDef.KensaResultType CheckBMIResultTypeValue(double checkResultValue)
        {
            // Zero, negative and NaN inputs grade as None. Worked cases: 22 lies in the range from
            // 18.5 up to but not including 25, so it grades A; 25 and 30 grade C_Upper; 17 grades
            // C_Lower. No B or D grade is ever returned.
            if (checkResultValue > 0)
            {
                if (checkResultValue >= 18.5 && checkResultValue < 25)
                {
                    return CommonDef.KensaResultType.KensaResultA;
                }
                else if (checkResultValue >= 25)
                {
                    return CommonDef.KensaResultType.KensaResultC_Upper;
                }
                else if (checkResultValue < 18.5)
                {
                    return CommonDef.KensaResultType.KensaResultC_Lower;
                }
                else
                {
                    return CommonDef.KensaResultType.KensaResultNone;
                }
            }
            else
            {
                return CommonDef.KensaResultType.KensaResultNone;
            }
        }

        /// <summary>
        /// BMIの判定値から百分率の取得
        /// </summary>
        /// <returns>判定結果の百分率</returns>
        /// <param name="checkResultValue">BMIの判定値</param>
        /// <param name="resultType">BMIの判定結果タイプ</param>
        public static int CheckBMIResultPercentValue(double checkResultValue, CommonDef.KensaResultType resultType)
        {
            // Places a BMI in a bucket from 0 to 9 within its grade's band. The distance from the
            // band's lower edge is divided by the band width, multiplied by 10, floored, then
            // capped at 9. The grade passed in decides which band is used, so it should come from
            // CheckBMIResultTypeValue for the same value.
            double maxResultKind_1 = 0;  // 適正判定の範囲
            double doubleDiffResultValue = 0; // 判定値誤差計算用    
            double calcResult = 0;  // 判定値誤差計算用    
            // Only A, C_Lower and C_Upper set a band width. Any other grade leaves the width at 0,
            // and the guard below then returns 0.
            switch (resultType)
            {
                case CommonDef.KensaResultType.KensaResultA:
                    // Band width for A, which runs from 18.5 to just under 25. Example: BMI 22
                    // gives 3.5 / 6.4 × 10 ≈ 5.47, floored to 5.
                    maxResultKind_1 = 6.399999999999999; // 適正判定の範囲
                    doubleDiffResultValue = checkResultValue - 18.5;
                    break;

                case CommonDef.KensaResultType.KensaResultC_Lower:
                    // The low band is measured from 0, not from its upper edge. Example: BMI 17
                    // gives 17 / 18.4 × 10 ≈ 9.24, floored to 9.
                    maxResultKind_1 = 18.4; // 適正判定の範囲
                    doubleDiffResultValue = checkResultValue;
                    break;

                case CommonDef.KensaResultType.KensaResultC_Upper:
                    // The high band is measured from 25 over a width of 12.5. Example: BMI 30
                    // gives 5 / 12.5 × 10 = 4; BMI 40 gives 12, which the cap below lowers to 9.
                    maxResultKind_1 = 12.5; // 適正判定の範囲
                    doubleDiffResultValue = checkResultValue - 25;
                    break;
            }
            // A value exactly on the lower edge, such as 18.5 for A or 25 for C_Upper, has a
            // difference of zero and stays in bucket 0. A negative difference also leaves the
            // result at 0.
            if (maxResultKind_1 > 0 && doubleDiffResultValue > 0)
            {
                calcResult = Math.Floor(doubleDiffResultValue / maxResultKind_1 * 10);
            }

            // Caps values past the end of the band, for example a BMI of 37.5 or more in C_Upper,
            // so the result always lies between 0 and 9.
            if (calcResult > 9)
            {
                calcResult = 9;
            }
            return (int)calcResult;
        }

        /// <summary>
        /// 検査項目Codeの切り上げ桁数の取得
        /// </summary>
        /// <returns>検査項目Codeの切り上げ桁数</returns>
        /// <param name="itemCode">検査項目Code</param>
        public static double GetRoundUpValue(string itemCode, double val)
        {
            // Picks 2, 1 or 0 decimal places from the item code and passes them to ToRoundUp. Any
            // code not listed, including null, takes the default of 0 places.
            switch (itemCode)
            {
                // 小数点第二位表示0020100000000（HBs抗原）,00001100000000（クレアチニン）
                case "00020100000000":
                case "00001100000000":
                    // Two places. Example: 1.12999 is cut to 1.129 at three places and rounds to
                    // 1.13, while 1.125 sits exactly on a tie and rounds to the even 1.12.
                    return ToRoundUp(val, 2);

                // 小数点第一位表示00000100000000（総蛋白）, 00000200000000（アルブミン), 00001000000000（BUN）
                // 00001200000000（尿酸）,00001400000000（ヘモグロビンA1c）,00001900000000（T-Bil）
                // 00020200000000（HCV抗体）,00020300000000（TPha抗体）,00020400000000（HIV1+HIV2meAb抗原）
                // 00020500000000（AFP）,00020600000000（CEA）,00020700000000（PSA）,00020800000000（CA19-9）
                // 00020900000000（CA125）,00021000000000（CA15-3）
                case "00000100000000":
                case "00000200000000":
                case "00001000000000":
                case "00001200000000":
                case "00001400000000":
                case "00001900000000":
                case "00020200000000":
                case "00020300000000":
                case "00020400000000":
                case "00020500000000":
                case "00020600000000":
                case "00020700000000":
                case "00020800000000":
                case "00020900000000":
                case "00021000000000":
                    // One place. Example: 5.25 is unchanged by cutting at two places and, as a
                    // tie, rounds to the even 5.2; 5.75 rounds to 5.8.
                    return ToRoundUp(val, 1);

                // 桁数なし
                default:
                    // Whole numbers. Example: 2.5 gives 2 and 3.5 gives 4, because ties go to the
                    // even neighbour; 2.51 is cut to 2.5 first and so also gives 2.
                    return ToRoundUp(val, 0);
            }
        }

        //切り上げ(double val,int 桁数)
        private static double ToRoundUp(double val, int digits)
        {
            // Cuts val toward zero one place beyond the wanted precision, then rounds with ties
            // going to even, so only that one extra digit can move the result. Example: val 2.349
            // with 1 digit: f is 100, 234.9 is cut to 234, giving 2.34, which rounds to 2.3.
            // Negative values are cut toward zero the same way.
            var f = Math.Pow(10, digits + 1);
            var temp = Math.Truncate(val * f) / f;
            // 指定された小数点以下の桁数に値を丸めて返す（偶数丸め）
            return Math.Round(temp, digits, MidpointRounding.ToEven);
        }

        /// <summary>
        ///     項目名から、表示桁数を取得
        /// </summary>
        /// <returns>フォーマットの桁数</returns>
        /// <param name="itemName">Item name.</param>
        public static string ItemNameToValueFormat(string itemName)
        {
            // Returns a standard .NET fixed-point format string: F2 for HBsAg, BMI, creatinine and
            // standard weight, F1 for the longer list below, which includes height, and F0 for
            // everything else. HBsAg and creatinine also get two places in GetRoundUpValue. Names
            // are compared with the current Resources strings, and a null itemName throws
            // NullReferenceException.
            if (itemName.Equals(Resources.Msg_HBsAg) || itemName.Equals(Resources.Msg_BMI) || itemName.Equals(Resources.Msg_Creatinine) || itemName.Equals(Resources.Msg_StdWeight))
            {
                return "F2";
            }
            else if (itemName.Equals(Resources.Msg_TotalProtein) || itemName.Equals(Resources.Msg_Albumin) || itemName.Equals(Resources.Msg_BloodUreaNitrogen) || itemName.Equals(Resources.Msg_UricAcid) || itemName.Equals(Resources.Msg_HbA1c) || itemName.Equals(Resources.Msg_TBli) || itemName.Equals(Resources.Msg_HCVAb) || itemName.Equals(Resources.Msg_TPAb) || itemName.Equals(Resources.Msg_HIVAgAb) || itemName.Equals(Resources.Msg_AFP) || itemName.Equals(Resources.Msg_CEA) || itemName.Equals(Resources.Msg_PSA) || itemName.Equals(Resources.Msg_CA19_9) || itemName.Equals(Resources.Msg_CA15_3) || itemName.Equals(Resources.Msg_CA125) || itemName.Equals(Resources.Msg_Height))
            {
                return "F1";
            }
            else
            {
                return "F0";
            }
        }

        /// <summary>
        ///     表示中の画面であるか判定
        /// </summary>
        /// <returns><c>true</c> if is current setting the specified pageName currentType; otherwise, <c>false</c>.</returns>
        /// <param name="pageName">Page name.</param>
        /// <param name="currentType">Current type.</param>
        public static bool IsCurrentSetting(string pageName, int currentType)
        {
            // True only when currentType and pageName form one of the eight type and page pairs
            // below. The mail, push, back and none types never match.
            if ((currentType == CommonDef.MstqSettingTypeLogin) && (pageName == CommonDef.MstqSettingPageNameLogin))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeAboutApp) && (pageName == CommonDef.MstqSettingPageNameAboutApp))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeHelp) && (pageName == CommonDef.MstqSettingPageNameHelp))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeAccount) && (pageName == CommonDef.MstqSettingPageNameAccount))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeTutorial) && (pageName == CommonDef.MstqSettingPageNameTutorial))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeChgMail) && (pageName == CommonDef.MstqSettingPageNameChgMail))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypePassword) && (pageName == CommonDef.MstqSettingPageNamePassword))
            {
                return true;
            }
            else if ((currentType == CommonDef.MstqSettingTypeReset) && (pageName == CommonDef.MstqSettingPageNameReset))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///     表示タイプから表示ページ名の取得
        /// </summary>
        /// <returns>表示ページ名</returns>
        /// <param name="type">表示タイプ</param>
        public static string SettingTypeToPageName(int type)
        {
            // Maps seven of the setting types to page names. Reset, mail, push, back and any
            // unknown type return an empty string, although IsCurrentSetting does recognize the
            // reset pair.
            if (type == CommonDef.MstqSettingTypeLogin)
            {
                return CommonDef.MstqSettingPageNameLogin;
            }
            else if (type == CommonDef.MstqSettingTypeAboutApp)
            {
                return CommonDef.MstqSettingPageNameAboutApp;
            }
            else if (type == CommonDef.MstqSettingTypeHelp)
            {
                return CommonDef.MstqSettingPageNameHelp;
            }
            else if (type == CommonDef.MstqSettingTypeAccount)
            {
                return CommonDef.MstqSettingPageNameAccount;
            }
            else if (type == CommonDef.MstqSettingTypeTutorial)
            {
                return CommonDef.MstqSettingPageNameTutorial;
            }
            else if (type == CommonDef.MstqSettingTypeChgMail)
            {
                return CommonDef.MstqSettingPageNameChgMail;
            }
            else if (type == CommonDef.MstqSettingTypePassword)
            {
                return CommonDef.MstqSettingPageNamePassword;
            }
            return string.Empty;
        }

        /// <summary>
        ///     表示ページ名から表示タイプの取得
        /// </summary>
        /// <returns>表示タイプ</returns>
        /// <param name="pageName">表示ページ名</param>
		public static int PageNameToSettingType(string pageName)
        {
            // Inverse of SettingTypeToPageName over the same seven pairs. Example: HelpPage
            // returns 300001, while ResetPage or any unknown name returns MstqSettingTypeNone,
            // which is 0.
            if (pageName == CommonDef.MstqSettingPageNameLogin)
            {
                return CommonDef.MstqSettingTypeLogin;
            }
            else if (pageName == CommonDef.MstqSettingPageNameAboutApp)
            {
                return CommonDef.MstqSettingTypeAboutApp;
            }
            else if (pageName == CommonDef.MstqSettingPageNameHelp)
            {
                return CommonDef.MstqSettingTypeHelp;
            }
            else if (pageName == CommonDef.MstqSettingPageNameAccount)
            {
                return CommonDef.MstqSettingTypeAccount;
            }
            else if (pageName == CommonDef.MstqSettingPageNameTutorial)
            {
                return CommonDef.MstqSettingTypeTutorial;
            }
            else if (pageName == CommonDef.MstqSettingPageNameChgMail)
            {
                return CommonDef.MstqSettingTypeChgMail;
            }
            else if (pageName == CommonDef.MstqSettingPageNamePassword)
            {
                return CommonDef.MstqSettingTypePassword;
            }
            return CommonDef.MstqSettingTypeNone;
        }

        /// <summary>
        ///     指定した項目名から項目の説明を取得
        /// </summary>
        /// <returns>項目の説明</returns>
        /// <param name="itemName">項目名.</param>
        /// <param name="sex">Sex.</param>
		public static string GetItemNameDescription(string itemName, int sex)
		{
			// Starts empty and is returned unchanged when no branch matches, for example for ALP,
			// TPAb or standard weight.
			string descriptText = string.Empty;
			// Compared with == against the current Resources names, so itemName must be text
			// produced in the same culture, such as the output of CodeToItemName without master
			// data.
			if (itemName == Resources.Msg_TotalProtein)
			{
				return Resources.Msg_tp_description;
			}
			else if (itemName == Resources.Msg_Albumin)
			{
				return Resources.Msg_alb_description;
			}
			else if (itemName == Resources.Msg_GOTAST)
			{
				return Resources.Msg_ast_description;
			}
			else if (itemName == Resources.Msg_GPTALT)
			{
				return Resources.Msg_alt_description;
			}
			else if( itemName == Resources.Msg_GammaGTP)
			{
				return Resources.Msg_ggtp_description;
			}
			else if (itemName == Resources.Msg_Triglyceride)
			{
				return Resources.Msg_tg_description;
			}
			else if( itemName == Resources.Msg_TotalCholesterol)
			{
				return Resources.Msg_tc_description;
			}
			else if( itemName == Resources.Msg_HDLCholesterol)
			{
				return Resources.Msg_hdl_description;
			}
			else if( itemName == Resources.Msg_LDLCholesterol)
			{
				return Resources.Msg_ldl_description;
			}
			else if( itemName == Resources.Msg_BloodUreaNitrogen)
			{
				return Resources.Msg_bun_description;
			}
			else if( itemName == Resources.Msg_Creatinine)
			{
				return Resources.Msg_cre_description;
			}
			else if( itemName == Resources.Msg_UricAcid)
			{
				return Resources.Msg_ua_description;
			}
			else if( itemName == Resources.Msg_Glucose)
			{
				return Resources.Msg_glu_description;
			}
			else if( itemName == Resources.Msg_HbA1c)
			{
				return Resources.Msg_a1c_description;
			}
			else if( itemName == Resources.Msg_CEA)
			{
				// A sex of 0 picks the male text and any other value picks the female text; CA19-9
				// below follows the same rule.
				if( sex == 0)
				{
					return Resources.Msg_m_cea_description;
				}
				else
				{
					return Resources.Msg_f_cea_description;
				}
			}
			else if( itemName == Resources.Msg_PSA)
			{
				// PSA, AFP, CA15-3 and CA125 each have a single text that is returned whatever the
				// sex argument is.
				return Resources.Msg_m_psa_description;
			}
			else if( itemName == Resources.Msg_AFP)
			{
				return Resources.Msg_m_afp_description;
			}
			else if( itemName == Resources.Msg_CA19_9)
			{
				if( sex == 0 )
				{
					return Resources.Msg_m_ca19_9_description;
				}
				else
				{
					return Resources.Msg_f_ca19_9_description;
				}
			}
			else if( itemName == Resources.Msg_CA15_3)
			{
				return Resources.Msg_f_ca15_3_description;
			}
			else if( itemName == Resources.Msg_CA125)
			{
				return Resources.Msg_f_ca125_description;
			}
			else if( itemName == Resources.Msg_HBsAg)
			{
				return Resources.Msg_hbv_description;
			}
			else if( itemName == Resources.Msg_HCVAb)
			{
				return Resources.Msg_hcv_description;
			}
			else if( itemName == Resources.Msg_BMI)
			{
				return Resources.Msg_bmi_description;
			}
			return descriptText;
		}

        /// <summary>
        ///     指定した文字が英数字であるか判定する
        /// </summary>
        /// <returns><c>true</c> if is alphanumeric the specified target; otherwise, <c>false</c>.</returns>
        /// <param name="target">判定文字列.</param>
        public static bool IsAlphanumeric(string target)
        {
            // Requires the whole string to be ASCII letters and digits, at least 8 characters
            // long, with at least one digit and at least one letter, which the two lookaheads
            // check. Examples: abc12345 passes, abcdefgh fails for lacking a digit, abc-1234 fails
            // on the hyphen. A null target throws ArgumentNullException.
            bool isMatch = Regex.IsMatch(target,
                    @"^(?=.*?\d)(?=.*?[a-zA-Z])[a-zA-Z0-9]{8,}$",
                    RegexOptions.IgnoreCase);
            return isMatch;
        }

        /// <summary>
        ///     指定した文字がメールアドレスであるか検証する
        /// </summary>
        /// <returns><c>true</c> if is email address the specified target; otherwise, <c>false</c>.</returns>
        /// <param name="target">判定文字列.</param>
        public static bool IsEmailAddress(string target)
        {
            // \A and \z anchor the whole string, so leading or trailing text, even a final
            // newline, fails. The part after @ must contain a dot and end in a label of 2 to 4
            // letters, so a final label of five letters fails.
            var emailRegex = @"\A[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,4}\z";
            // A null target throws ArgumentNullException rather than returning false.
            return Regex.IsMatch(target, emailRegex, RegexOptions.IgnoreCase);
        }

        /// <summary>
        ///     指定したuserInfoオブジェクトからアカウント表示名を取得
        /// </summary>
        /// <returns>アカウント表示名</returns>
        /// <param name="userInfo">アカウント情報</param>
		public static string GetDisplayAccountName(UserInfoModel userInfo)
		{
			// Family name, then one space, then given name. A null user gives the localized
			// default account label, and a null name part concatenates as empty, leaving only the
			// space.
			return (userInfo != null) ? userInfo.LastName + " " + userInfo.FirstName : Resources.AccountDefault;
		}

        /// <summary>
        ///     ログインボタンの表示判定
        /// </summary>
        /// <returns><c>true</c>, if login button visibility was gotten, <c>false</c> otherwise.</returns>
        /// <param name="userInfo">ユーザー情報</param>
        /// <param name="isLogin">ログイン判定</param>
        public static bool GetLoginButtonVisibility(UserInfoModel userInfo, bool isLogin)
        {
            // The button is hidden only when a user is present and isLogin is true. A null user
            // shows it whatever isLogin says.
            return (userInfo != null) ? isLogin ? false : true : true;
        }
        /// <summary>
        ///     Is networking.
        /// </summary>
        /// <returns><c>true</c>, if networking was ised, <c>false</c> otherwise.</returns>
        public static bool IsNetworking()
        {
            // Resolves the platform service again on every call. It requires an
            // INetworkStatusService implementation to be registered with DependencyService on the
            // running platform.
            var networkStatusService = DependencyService.Get<INetworkStatusService>();
            return networkStatusService.IsNetworkStatusAvailable();
        }
    }
}
