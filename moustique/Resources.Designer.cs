namespace moustique {
    using System.Reflection;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直してください。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("moustique.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string UsingLanguage {
            get {
                return ResourceManager.GetString("UsingLanguage", resourceCulture);
            }
        }
        
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string AccountDefault {
            get {
                return ResourceManager.GetString("AccountDefault", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Second {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Second", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Second_Sub {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Second_Sub", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Third {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Third", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Third_Sub {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Third_Sub", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Fourth {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Fourth", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Fourth_Sub {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Fourth_Sub", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial_Fifth {
            get {
                return ResourceManager.GetString("Msg_Tutorial_Fifth", resourceCulture);
            }
        }
        
        public static string Msg_StartApp {
            get {
                return ResourceManager.GetString("Msg_StartApp", resourceCulture);
            }
        }
        
        public static string Msg_Not_Login {
            get {
                return ResourceManager.GetString("Msg_Not_Login", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest {
            get {
                return ResourceManager.GetString("Msg_RequestTest", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_1 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_1", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_2 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_2", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_3 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_3", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_4 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_4", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_5 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_5", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_6 {
            get {
                return ResourceManager.GetString("Msg_RequestTest_6", resourceCulture);
            }
        }
        
        public static string Msg_Login_Description {
            get {
                return ResourceManager.GetString("Msg_Login_Description", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_Confirm {
            get {
                return ResourceManager.GetString("Msg_RequestTest_Confirm", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_Completed {
            get {
                return ResourceManager.GetString("Msg_RequestTest_Completed", resourceCulture);
            }
        }
        
        public static string Msg_RequestTest_Cancel {
            get {
                return ResourceManager.GetString("Msg_RequestTest_Cancel", resourceCulture);
            }
        }
        
        public static string Msg_QRCode_Scan {
            get {
                return ResourceManager.GetString("Msg_QRCode_Scan", resourceCulture);
            }
        }
        
        public static string Msg_Home {
            get {
                return ResourceManager.GetString("Msg_Home", resourceCulture);
            }
        }
        
        public static string Msg_MedicalCheckRegist {
            get {
                return ResourceManager.GetString("Msg_MedicalCheckRegist", resourceCulture);
            }
        }
        
        public static string Msg_BloodTestResult {
            get {
                return ResourceManager.GetString("Msg_BloodTestResult", resourceCulture);
            }
        }
        
        public static string Msg_InfectionTest {
            get {
                return ResourceManager.GetString("Msg_InfectionTest", resourceCulture);
            }
        }
        
        public static string Msg_TurmorMarkerTest {
            get {
                return ResourceManager.GetString("Msg_TurmorMarkerTest", resourceCulture);
            }
        }
        
        public static string Msg_InfectionTurmorTest {
            get {
                return ResourceManager.GetString("Msg_InfectionTurmorTest", resourceCulture);
            }
        }
        
        public static string Msg_DietRecord {
            get {
                return ResourceManager.GetString("Msg_DietRecord", resourceCulture);
            }
        }
        
        public static string Msg_CreateAccount_Menu {
            get {
                return ResourceManager.GetString("Msg_CreateAccount_Menu", resourceCulture);
            }
        }
        
        public static string Msg_CreateAccount {
            get {
                return ResourceManager.GetString("Msg_CreateAccount", resourceCulture);
            }
        }
        
        public static string Msg_ForgetPassword_Menu {
            get {
                return ResourceManager.GetString("Msg_ForgetPassword_Menu", resourceCulture);
            }
        }
        
        public static string Msg_UserId_Menu {
            get {
                return ResourceManager.GetString("Msg_UserId_Menu", resourceCulture);
            }
        }
        
        public static string Msg_Next {
            get {
                return ResourceManager.GetString("Msg_Next", resourceCulture);
            }
        }
        
        public static string Msg_Previous {
            get {
                return ResourceManager.GetString("Msg_Previous", resourceCulture);
            }
        }
        
        public static string Msg_Tutorial {
            get {
                return ResourceManager.GetString("Msg_Tutorial", resourceCulture);
            }
        }
        
        public static string Msg_EditUserInfo {
            get {
                return ResourceManager.GetString("Msg_EditUserInfo", resourceCulture);
            }
        }
        
        public static string Msg_ChangeMailAddress {
            get {
                return ResourceManager.GetString("Msg_ChangeMailAddress", resourceCulture);
            }
        }
        
        public static string Msg_RegistMailAddress {
            get {
                return ResourceManager.GetString("Msg_RegistMailAddress", resourceCulture);
            }
        }
        
        public static string Msg_ChangePassword {
            get {
                return ResourceManager.GetString("Msg_ChangePassword", resourceCulture);
            }
        }
        
        public static string Title_ResetPassword {
            get {
                return ResourceManager.GetString("Title_ResetPassword", resourceCulture);
            }
        }
        
        public static string Msg_Help {
            get {
                return ResourceManager.GetString("Msg_Help", resourceCulture);
            }
        }
        
        public static string Msg_Setting {
            get {
                return ResourceManager.GetString("Msg_Setting", resourceCulture);
            }
        }
        
        public static string Msg_Login {
            get {
                return ResourceManager.GetString("Msg_Login", resourceCulture);
            }
        }
        
        public static string Msg_Logout {
            get {
                return ResourceManager.GetString("Msg_Logout", resourceCulture);
            }
        }
        
        public static string Msg_PushNotification {
            get {
                return ResourceManager.GetString("Msg_PushNotification", resourceCulture);
            }
        }
        
        public static string Msg_Notice {
            get {
                return ResourceManager.GetString("Msg_Notice", resourceCulture);
            }
        }
        
        public static string Msg_Delete {
            get {
                return ResourceManager.GetString("Msg_Delete", resourceCulture);
            }
        }
        
        public static string Msg_Edit {
            get {
                return ResourceManager.GetString("Msg_Edit", resourceCulture);
            }
        }
        
        public static string Msg_ExplanationAboutApp {
            get {
                return ResourceManager.GetString("Msg_ExplanationAboutApp", resourceCulture);
            }
        }
        
        public static string Msg_Back {
            get {
                return ResourceManager.GetString("Msg_Back", resourceCulture);
            }
        }
        
        public static string Msg_OK {
            get {
                return ResourceManager.GetString("Msg_OK", resourceCulture);
            }
        }
        
        public static string Msg_Cancel {
            get {
                return ResourceManager.GetString("Msg_Cancel", resourceCulture);
            }
        }
        
        public static string Msg_Yes {
            get {
                return ResourceManager.GetString("Msg_Yes", resourceCulture);
            }
        }
        
        public static string Msg_No {
            get {
                return ResourceManager.GetString("Msg_No", resourceCulture);
            }
        }
        
        public static string Msg_Account {
            get {
                return ResourceManager.GetString("Msg_Account", resourceCulture);
            }
        }
        
        public static string Msg_Password {
            get {
                return ResourceManager.GetString("Msg_Password", resourceCulture);
            }
        }
        
        public static string Msg_FirstName {
            get {
                return ResourceManager.GetString("Msg_FirstName", resourceCulture);
            }
        }
        
        public static string Msg_LastName {
            get {
                return ResourceManager.GetString("Msg_LastName", resourceCulture);
            }
        }
        
        public static string Msg_FirstNameSpel {
            get {
                return ResourceManager.GetString("Msg_FirstNameSpel", resourceCulture);
            }
        }
        
        public static string Msg_LastNameSpel {
            get {
                return ResourceManager.GetString("Msg_LastNameSpel", resourceCulture);
            }
        }
        
        public static string Msg_BloodType {
            get {
                return ResourceManager.GetString("Msg_BloodType", resourceCulture);
            }
        }
        
        public static string Msg_Birthday {
            get {
                return ResourceManager.GetString("Msg_Birthday", resourceCulture);
            }
        }
        
        public static string Msg_PassportNo {
            get {
                return ResourceManager.GetString("Msg_PassportNo", resourceCulture);
            }
        }
        
        public static string Msg_Nationality {
            get {
                return ResourceManager.GetString("Msg_Nationality", resourceCulture);
            }
        }
        
        public static string Msg_PostalCode {
            get {
                return ResourceManager.GetString("Msg_PostalCode", resourceCulture);
            }
        }
        
        public static string Msg_Country {
            get {
                return ResourceManager.GetString("Msg_Country", resourceCulture);
            }
        }
        
        public static string Msg_State {
            get {
                return ResourceManager.GetString("Msg_State", resourceCulture);
            }
        }
        
        public static string Msg_City {
            get {
                return ResourceManager.GetString("Msg_City", resourceCulture);
            }
        }
        
        public static string Msg_Address {
            get {
                return ResourceManager.GetString("Msg_Address", resourceCulture);
            }
        }
        
        public static string Msg_Sex {
            get {
                return ResourceManager.GetString("Msg_Sex", resourceCulture);
            }
        }
        
        public static string Msg_Man {
            get {
                return ResourceManager.GetString("Msg_Man", resourceCulture);
            }
        }
        
        public static string Msg_Woman {
            get {
                return ResourceManager.GetString("Msg_Woman", resourceCulture);
            }
        }
        
        public static string Msg_Height {
            get {
                return ResourceManager.GetString("Msg_Height", resourceCulture);
            }
        }
        
        public static string Msg_Weight {
            get {
                return ResourceManager.GetString("Msg_Weight", resourceCulture);
            }
        }
        
        public static string Msg_Regist {
            get {
                return ResourceManager.GetString("Msg_Regist", resourceCulture);
            }
        }
        
        public static string Msg_InputDate {
            get {
                return ResourceManager.GetString("Msg_InputDate", resourceCulture);
            }
        }
        
        public static string Msg_TotalProtein {
            get {
                return ResourceManager.GetString("Msg_TotalProtein", resourceCulture);
            }
        }
        
        public static string Msg_Albumin {
            get {
                return ResourceManager.GetString("Msg_Albumin", resourceCulture);
            }
        }
        
        public static string Msg_GOTAST {
            get {
                return ResourceManager.GetString("Msg_GOTAST", resourceCulture);
            }
        }
        
        public static string Msg_GPTALT {
            get {
                return ResourceManager.GetString("Msg_GPTALT", resourceCulture);
            }
        }
        
        public static string Msg_GammaGTP {
            get {
                return ResourceManager.GetString("Msg_GammaGTP", resourceCulture);
            }
        }
        
        public static string Msg_Triglyceride {
            get {
                return ResourceManager.GetString("Msg_Triglyceride", resourceCulture);
            }
        }
        
        public static string Msg_TotalCholesterol {
            get {
                return ResourceManager.GetString("Msg_TotalCholesterol", resourceCulture);
            }
        }
        
        public static string Msg_HDLCholesterol {
            get {
                return ResourceManager.GetString("Msg_HDLCholesterol", resourceCulture);
            }
        }
        
        public static string Msg_LDLCholesterol {
            get {
                return ResourceManager.GetString("Msg_LDLCholesterol", resourceCulture);
            }
        }
        
        public static string Msg_UricAcid {
            get {
                return ResourceManager.GetString("Msg_UricAcid", resourceCulture);
            }
        }
        
        public static string Msg_BloodUreaNitrogen {
            get {
                return ResourceManager.GetString("Msg_BloodUreaNitrogen", resourceCulture);
            }
        }
        
        public static string Msg_Creatinine {
            get {
                return ResourceManager.GetString("Msg_Creatinine", resourceCulture);
            }
        }
        
        public static string Msg_Glucose {
            get {
                return ResourceManager.GetString("Msg_Glucose", resourceCulture);
            }
        }
        
        public static string Msg_HbA1c {
            get {
                return ResourceManager.GetString("Msg_HbA1c", resourceCulture);
            }
        }
        
        public static string Msg_ALP {
            get {
                return ResourceManager.GetString("Msg_ALP", resourceCulture);
            }
        }
        
        public static string Msg_AMY {
            get {
                return ResourceManager.GetString("Msg_AMY", resourceCulture);
            }
        }
        
        public static string Msg_CK {
            get {
                return ResourceManager.GetString("Msg_CK", resourceCulture);
            }
        }
        
        public static string Msg_LD {
            get {
                return ResourceManager.GetString("Msg_LD", resourceCulture);
            }
        }
        
        public static string Msg_TBli {
            get {
                return ResourceManager.GetString("Msg_TBli", resourceCulture);
            }
        }
        
        public static string Msg_ChE {
            get {
                return ResourceManager.GetString("Msg_ChE", resourceCulture);
            }
        }
        
        public static string Msg_IgG {
            get {
                return ResourceManager.GetString("Msg_IgG", resourceCulture);
            }
        }
        
        public static string Msg_PG {
            get {
                return ResourceManager.GetString("Msg_PG", resourceCulture);
            }
        }
        
        public static string Msg_HBsAg {
            get {
                return ResourceManager.GetString("Msg_HBsAg", resourceCulture);
            }
        }
        
        public static string Msg_HCVAb {
            get {
                return ResourceManager.GetString("Msg_HCVAb", resourceCulture);
            }
        }
        
        public static string Msg_TPAb {
            get {
                return ResourceManager.GetString("Msg_TPAb", resourceCulture);
            }
        }
        
        public static string Msg_HIVAgAb {
            get {
                return ResourceManager.GetString("Msg_HIVAgAb", resourceCulture);
            }
        }
        
        public static string Msg_AFP {
            get {
                return ResourceManager.GetString("Msg_AFP", resourceCulture);
            }
        }
        
        public static string Msg_CEA {
            get {
                return ResourceManager.GetString("Msg_CEA", resourceCulture);
            }
        }
        
        public static string Msg_PSA {
            get {
                return ResourceManager.GetString("Msg_PSA", resourceCulture);
            }
        }
        
        public static string Msg_CA19_9 {
            get {
                return ResourceManager.GetString("Msg_CA19-9", resourceCulture);
            }
        }
        
        public static string Msg_CA125 {
            get {
                return ResourceManager.GetString("Msg_CA125", resourceCulture);
            }
        }
        
        public static string Msg_CA15_3 {
            get {
                return ResourceManager.GetString("Msg_CA15-3", resourceCulture);
            }
        }
        
        public static string Msg_HBP {
            get {
                return ResourceManager.GetString("Msg_HBP", resourceCulture);
            }
        }
        
        public static string Msg_LBP {
            get {
                return ResourceManager.GetString("Msg_LBP", resourceCulture);
            }
        }
        
        public static string Msg_StdWeight {
            get {
                return ResourceManager.GetString("Msg_StdWeight", resourceCulture);
            }
        }
        
        public static string Msg_BMI {
            get {
                return ResourceManager.GetString("Msg_BMI", resourceCulture);
            }
        }
        
        public static string TitleKensaDate {
            get {
                return ResourceManager.GetString("TitleKensaDate", resourceCulture);
            }
        }
        
        public static string TitleKensaSet {
            get {
                return ResourceManager.GetString("TitleKensaSet", resourceCulture);
            }
        }
        
        public static string TitleTotalValue {
            get {
                return ResourceManager.GetString("TitleTotalValue", resourceCulture);
            }
        }
        
        public static string ResultDetailView {
            get {
                return ResourceManager.GetString("ResultDetailView", resourceCulture);
            }
        }
        
        public static string ResultGraphView {
            get {
                return ResourceManager.GetString("ResultGraphView", resourceCulture);
            }
        }
        
        public static string DetailContentName {
            get {
                return ResourceManager.GetString("DetailContentName", resourceCulture);
            }
        }
        
        public static string Msg_Prg_Auth {
            get {
                return ResourceManager.GetString("Msg_Prg_Auth", resourceCulture);
            }
        }
        
        public static string Msg_StatusApplying {
            get {
                return ResourceManager.GetString("Msg_StatusApplying", resourceCulture);
            }
        }
        
        public static string Msg_StatusInspecting {
            get {
                return ResourceManager.GetString("Msg_StatusInspecting", resourceCulture);
            }
        }
        
        public static string Msg_StatusNoInspection {
            get {
                return ResourceManager.GetString("Msg_StatusNoInspection", resourceCulture);
            }
        }
        
        public static string TenToTheFourthParMicroLittle {
            get {
                return ResourceManager.GetString("TenToTheFourthParMicroLittle", resourceCulture);
            }
        }
        
        public static string TenToTheSecondParMicroLittle {
            get {
                return ResourceManager.GetString("TenToTheSecondParMicroLittle", resourceCulture);
            }
        }
        
        public static string GramParDecilittle {
            get {
                return ResourceManager.GetString("GramParDecilittle", resourceCulture);
            }
        }
        
        public static string MiligramParDecilittle {
            get {
                return ResourceManager.GetString("MiligramParDecilittle", resourceCulture);
            }
        }
        
        public static string MicrogramParDecilittle {
            get {
                return ResourceManager.GetString("MicrogramParDecilittle", resourceCulture);
            }
        }
        
        public static string UnitParLittle {
            get {
                return ResourceManager.GetString("UnitParLittle", resourceCulture);
            }
        }
        
        public static string IUnitParMiliLittle {
            get {
                return ResourceManager.GetString("IUnitParMiliLittle", resourceCulture);
            }
        }
        
        public static string CutOffIndex {
            get {
                return ResourceManager.GetString("CutOffIndex", resourceCulture);
            }
        }
        
        public static string NanogramParMiliLittle {
            get {
                return ResourceManager.GetString("NanogramParMiliLittle", resourceCulture);
            }
        }
        
        public static string UnitParMiliLittle {
            get {
                return ResourceManager.GetString("UnitParMiliLittle", resourceCulture);
            }
        }
        
        public static string MiliMiliHG {
            get {
                return ResourceManager.GetString("MiliMiliHG", resourceCulture);
            }
        }
        
        public static string Cenchimeter {
            get {
                return ResourceManager.GetString("Cenchimeter", resourceCulture);
            }
        }
        
        public static string Kilogram {
            get {
                return ResourceManager.GetString("Kilogram", resourceCulture);
            }
        }
        
        public static string Percent {
            get {
                return ResourceManager.GetString("Percent", resourceCulture);
            }
        }
        
        public static string Msg_Input {
            get {
                return ResourceManager.GetString("Msg_Input", resourceCulture);
            }
        }
        
        public static string JadgeA {
            get {
                return ResourceManager.GetString("JadgeA", resourceCulture);
            }
        }
        
        public static string JadgeB {
            get {
                return ResourceManager.GetString("JadgeB", resourceCulture);
            }
        }
        
        public static string JadgeC {
            get {
                return ResourceManager.GetString("JadgeC", resourceCulture);
            }
        }
        
        public static string DietJadgeC {
            get {
                return ResourceManager.GetString("DietJadgeC", resourceCulture);
            }
        }
        
        public static string JadgeD {
            get {
                return ResourceManager.GetString("JadgeD", resourceCulture);
            }
        }
        
        public static string JadgeN {
            get {
                return ResourceManager.GetString("JadgeN", resourceCulture);
            }
        }
        
        public static string JadgeP {
            get {
                return ResourceManager.GetString("JadgeP", resourceCulture);
            }
        }
        
        public static string Msg_ExcerptComment {
            get {
                return ResourceManager.GetString("Msg_ExcerptComment", resourceCulture);
            }
        }
        
        public static string Msg_ReqyestTest_Check {
            get {
                return ResourceManager.GetString("Msg_ReqyestTest_Check", resourceCulture);
            }
        }
        
        public static string Msg_Smoking_Check {
            get {
                return ResourceManager.GetString("Msg_Smoking_Check", resourceCulture);
            }
        }
        
        public static string Msg_Drinking_Check {
            get {
                return ResourceManager.GetString("Msg_Drinking_Check", resourceCulture);
            }
        }
        
        public static string Msg_Medicine_Check {
            get {
                return ResourceManager.GetString("Msg_Medicine_Check", resourceCulture);
            }
        }
        
        public static string Msg_Medicine_Name {
            get {
                return ResourceManager.GetString("Msg_Medicine_Name", resourceCulture);
            }
        }
        
        public static string Msg_AfterMeal_Check {
            get {
                return ResourceManager.GetString("Msg_AfterMeal_Check", resourceCulture);
            }
        }
        
        public static string Msg_AfterMeal_Time {
            get {
                return ResourceManager.GetString("Msg_AfterMeal_Time", resourceCulture);
            }
        }
        
        public static string JadgeDietB_high {
            get {
                return ResourceManager.GetString("JadgeDietB_high", resourceCulture);
            }
        }
        
        public static string JadgeDietC {
            get {
                return ResourceManager.GetString("JadgeDietC", resourceCulture);
            }
        }
        
        public static string JadgeDietD {
            get {
                return ResourceManager.GetString("JadgeDietD", resourceCulture);
            }
        }
        
        public static string JadgeDietA {
            get {
                return ResourceManager.GetString("JadgeDietA", resourceCulture);
            }
        }
        
        public static string JadgeDietB_low {
            get {
                return ResourceManager.GetString("JadgeDietB_low", resourceCulture);
            }
        }
        
        public static string Msg_Code_Colon {
            get {
                return ResourceManager.GetString("Msg_Code_Colon", resourceCulture);
            }
        }
        
        public static string Msg_FullName_Colon {
            get {
                return ResourceManager.GetString("Msg_FullName_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Birthday_Colon {
            get {
                return ResourceManager.GetString("Msg_Birthday_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Sex_Colon {
            get {
                return ResourceManager.GetString("Msg_Sex_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Address_Colon {
            get {
                return ResourceManager.GetString("Msg_Address_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Height_Colon {
            get {
                return ResourceManager.GetString("Msg_Height_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Weight_Colon {
            get {
                return ResourceManager.GetString("Msg_Weight_Colon", resourceCulture);
            }
        }
        
        public static string Msg_Detail {
            get {
                return ResourceManager.GetString("Msg_Detail", resourceCulture);
            }
        }
        
        public static string Msg_Version {
            get {
                return ResourceManager.GetString("Msg_Version", resourceCulture);
            }
        }
        
        public static string Msg_InputPassword {
            get {
                return ResourceManager.GetString("Msg_InputPassword", resourceCulture);
            }
        }
        
        public static string Msg_OldPassword {
            get {
                return ResourceManager.GetString("Msg_OldPassword", resourceCulture);
            }
        }
        
        public static string Msg_NewPassword {
            get {
                return ResourceManager.GetString("Msg_NewPassword", resourceCulture);
            }
        }
        
        public static string Msg_ConfirmationNewPassword {
            get {
                return ResourceManager.GetString("Msg_ConfirmationNewPassword", resourceCulture);
            }
        }
        
        public static string Msg_InputMailAccount {
            get {
                return ResourceManager.GetString("Msg_InputMailAccount", resourceCulture);
            }
        }
        
        public static string Msg_ChangeMailAccount {
            get {
                return ResourceManager.GetString("Msg_ChangeMailAccount", resourceCulture);
            }
        }
        
        public static string Msg_InputMailAccountAttention {
            get {
                return ResourceManager.GetString("Msg_InputMailAccountAttention", resourceCulture);
            }
        }
        
        public static string Msg_ResestPassword {
            get {
                return ResourceManager.GetString("Msg_ResestPassword", resourceCulture);
            }
        }
        
        public static string Msg_ResestPassword2 {
            get {
                return ResourceManager.GetString("Msg_ResestPassword2", resourceCulture);
            }
        }
        
        public static string Msg_SettingTutrialDescription {
            get {
                return ResourceManager.GetString("Msg_SettingTutrialDescription", resourceCulture);
            }
        }
        
        public static string Msg_SettingReceiveInfo {
            get {
                return ResourceManager.GetString("Msg_SettingReceiveInfo", resourceCulture);
            }
        }
        
        public static string Msg_SettingReceiveKensaResult {
            get {
                return ResourceManager.GetString("Msg_SettingReceiveKensaResult", resourceCulture);
            }
        }
        
        public static string Top_menu_cancer {
            get {
                return ResourceManager.GetString("Top_menu_cancer", resourceCulture);
            }
        }
        
        public static string Top_menu_infection {
            get {
                return ResourceManager.GetString("Top_menu_infection", resourceCulture);
            }
        }
        
        public static string Top_menu_biochemistry {
            get {
                return ResourceManager.GetString("Top_menu_biochemistry", resourceCulture);
            }
        }
        
        public static string Top_menu_medical {
            get {
                return ResourceManager.GetString("Top_menu_medical", resourceCulture);
            }
        }
        
        public static string Top_menu_diet {
            get {
                return ResourceManager.GetString("Top_menu_diet", resourceCulture);
            }
        }
        
        public static string Top_menu_bloodtest {
            get {
                return ResourceManager.GetString("Top_menu_bloodtest", resourceCulture);
            }
        }
        
        public static string Kensa_item_ls_14 {
            get {
                return ResourceManager.GetString("Kensa_item_ls_14", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm_6 {
            get {
                return ResourceManager.GetString("Kensa_item_tm_6", resourceCulture);
            }
        }
        
        public static string Kensa_item_hepa {
            get {
                return ResourceManager.GetString("Kensa_item_hepa", resourceCulture);
            }
        }
        
        public static string Kensa_item_ls_10 {
            get {
                return ResourceManager.GetString("Kensa_item_ls_10", resourceCulture);
            }
        }
        
        public static string Kensa_item_cho {
            get {
                return ResourceManager.GetString("Kensa_item_cho", resourceCulture);
            }
        }
        
        public static string Kensa_item_diabetes {
            get {
                return ResourceManager.GetString("Kensa_item_diabetes", resourceCulture);
            }
        }
        
        public static string Kensa_item_liver {
            get {
                return ResourceManager.GetString("Kensa_item_liver", resourceCulture);
            }
        }
        
        public static string Kensa_item_ua {
            get {
                return ResourceManager.GetString("Kensa_item_ua", resourceCulture);
            }
        }
        
        public static string Kensa_item_reanl {
            get {
                return ResourceManager.GetString("Kensa_item_reanl", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm3 {
            get {
                return ResourceManager.GetString("Kensa_item_tm3", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm4 {
            get {
                return ResourceManager.GetString("Kensa_item_tm4", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm3m {
            get {
                return ResourceManager.GetString("Kensa_item_tm3m", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm3f {
            get {
                return ResourceManager.GetString("Kensa_item_tm3f", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm4m {
            get {
                return ResourceManager.GetString("Kensa_item_tm4m", resourceCulture);
            }
        }
        
        public static string Kensa_item_tm4f {
            get {
                return ResourceManager.GetString("Kensa_item_tm4f", resourceCulture);
            }
        }
        
        public static string Kensa_item_pylori {
            get {
                return ResourceManager.GetString("Kensa_item_pylori", resourceCulture);
            }
        }
        
        public static string Kensa_item_infection {
            get {
                return ResourceManager.GetString("Kensa_item_infection", resourceCulture);
            }
        }
        
        public static string Kensa_item_thyroid {
            get {
                return ResourceManager.GetString("Kensa_item_thyroid", resourceCulture);
            }
        }
        
        public static string Kensa_item_allergy {
            get {
                return ResourceManager.GetString("Kensa_item_allergy", resourceCulture);
            }
        }
        
        public static string Kensa_item_ls_13 {
            get {
                return ResourceManager.GetString("Kensa_item_ls_13", resourceCulture);
            }
        }
        
        public static string Kensa_item_ls_13_ {
            get {
                return ResourceManager.GetString("Kensa_item_ls_13_", resourceCulture);
            }
        }
        
        public static string Kensa_item_B_C_Hepa {
            get {
                return ResourceManager.GetString("Kensa_item_B_C_Hepa", resourceCulture);
            }
        }
        
        public static string Msg_PrivacyPolicy {
            get {
                return ResourceManager.GetString("Msg_PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string Msg_Terms {
            get {
                return ResourceManager.GetString("Msg_Terms", resourceCulture);
            }
        }
        
        public static string Msg_License {
            get {
                return ResourceManager.GetString("Msg_License", resourceCulture);
            }
        }
        
        public static string Msg_UserId {
            get {
                return ResourceManager.GetString("Msg_UserId", resourceCulture);
            }
        }
        
        public static string Msg_IsEulaArrowed {
            get {
                return ResourceManager.GetString("Msg_IsEulaArrowed", resourceCulture);
            }
        }
        
        public static string Msg_Allow {
            get {
                return ResourceManager.GetString("Msg_Allow", resourceCulture);
            }
        }
        
        public static string Msg_DescriptJadgement {
            get {
                return ResourceManager.GetString("Msg_DescriptJadgement", resourceCulture);
            }
        }
        
        public static string Msg_DetailListComment {
            get {
                return ResourceManager.GetString("Msg_DetailListComment", resourceCulture);
            }
        }
        
        public static string Msg_DetailListComment2 {
            get {
                return ResourceManager.GetString("Msg_DetailListComment2", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNeverLogin {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNeverLogin", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrLoginFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrLoginFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoNetwork {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoNetwork", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoAccount {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoAccount", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoPassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoPassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoCurrntPassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoCurrntPassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoNewPassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoNewPassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrSamePassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrSamePassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrIncorrectCurrentPassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrIncorrectCurrentPassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_SuccessUpdatePassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_SuccessUpdatePassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_SendResetPasswordMessage {
            get {
                return ResourceManager.GetString("Dlg_Msg_SendResetPasswordMessage", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrMailUpdateFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrMailUpdateFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrMailRegistFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrMailRegistFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoConfirmationMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoConfirmationMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrConfirmationMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrConfirmationMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrSameMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrSameMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrSameMail {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrSameMail", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoSamePassword {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoSamePassword", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_SuccessUpdateMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_SuccessUpdateMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_SuccessRegistMailAddress {
            get {
                return ResourceManager.GetString("Dlg_Msg_SuccessRegistMailAddress", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrPasswordFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrPasswordFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrPasswordResetFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrPasswordResetFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrInvalidAccountFormat {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrInvalidAccountFormat", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrInvalidPasswordFormat {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrInvalidPasswordFormat", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrInvalidToken {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrInvalidToken", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNoResetAccount {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNoResetAccount", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrServerMaintenance {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrServerMaintenance", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrServerFailed {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrServerFailed", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrSaveInputData {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrSaveInputData", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_ErrNeverInput {
            get {
                return ResourceManager.GetString("Dlg_Msg_ErrNeverInput", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Logout {
            get {
                return ResourceManager.GetString("Dlg_Msg_Logout", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Delete {
            get {
                return ResourceManager.GetString("Dlg_Msg_Delete", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_EditItemUnselectable {
            get {
                return ResourceManager.GetString("Dlg_Msg_EditItemUnselectable", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_EnteringInvalidValue {
            get {
                return ResourceManager.GetString("Dlg_Msg_EnteringInvalidValue", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Notification_InfoTitle {
            get {
                return ResourceManager.GetString("Dlg_Msg_Notification_InfoTitle", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Notification_KensaResultTitle {
            get {
                return ResourceManager.GetString("Dlg_Msg_Notification_KensaResultTitle", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_NotificationBodyTop {
            get {
                return ResourceManager.GetString("Dlg_Msg_NotificationBodyTop", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_NotificationBody {
            get {
                return ResourceManager.GetString("Dlg_Msg_NotificationBody", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_No_PushInfoList {
            get {
                return ResourceManager.GetString("Dlg_Msg_No_PushInfoList", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Kensa_Defect {
            get {
                return ResourceManager.GetString("Dlg_Msg_Kensa_Defect", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Kensa_SampleShortage {
            get {
                return ResourceManager.GetString("Dlg_Msg_Kensa_SampleShortage", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Kensa_Hemolysis {
            get {
                return ResourceManager.GetString("Dlg_Msg_Kensa_Hemolysis", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Kensa_Aggregation {
            get {
                return ResourceManager.GetString("Dlg_Msg_Kensa_Aggregation", resourceCulture);
            }
        }
        
        public static string Dlg_Msg_Kensa_NoInspection {
            get {
                return ResourceManager.GetString("Dlg_Msg_Kensa_NoInspection", resourceCulture);
            }
        }
        
        public static string Msg_FormatDate {
            get {
                return ResourceManager.GetString("Msg_FormatDate", resourceCulture);
            }
        }
        
        public static string Msg_FormatDate2 {
            get {
                return ResourceManager.GetString("Msg_FormatDate2", resourceCulture);
            }
        }
        
        public static string Msg_tp_description {
            get {
                return ResourceManager.GetString("Msg_tp_description", resourceCulture);
            }
        }
        
        public static string Msg_alb_description {
            get {
                return ResourceManager.GetString("Msg_alb_description", resourceCulture);
            }
        }
        
        public static string Msg_ast_description {
            get {
                return ResourceManager.GetString("Msg_ast_description", resourceCulture);
            }
        }
        
        public static string Msg_alt_description {
            get {
                return ResourceManager.GetString("Msg_alt_description", resourceCulture);
            }
        }
        
        public static string Msg_ggtp_description {
            get {
                return ResourceManager.GetString("Msg_ggtp_description", resourceCulture);
            }
        }
        
        public static string Msg_tg_description {
            get {
                return ResourceManager.GetString("Msg_tg_description", resourceCulture);
            }
        }
        
        public static string Msg_tc_description {
            get {
                return ResourceManager.GetString("Msg_tc_description", resourceCulture);
            }
        }
        
        public static string Msg_hdl_description {
            get {
                return ResourceManager.GetString("Msg_hdl_description", resourceCulture);
            }
        }
        
        public static string Msg_ldl_description {
            get {
                return ResourceManager.GetString("Msg_ldl_description", resourceCulture);
            }
        }
        
        public static string Msg_bun_description {
            get {
                return ResourceManager.GetString("Msg_bun_description", resourceCulture);
            }
        }
        
        public static string Msg_cre_description {
            get {
                return ResourceManager.GetString("Msg_cre_description", resourceCulture);
            }
        }
        
        public static string Msg_ua_description {
            get {
                return ResourceManager.GetString("Msg_ua_description", resourceCulture);
            }
        }
        
        public static string Msg_glu_description {
            get {
                return ResourceManager.GetString("Msg_glu_description", resourceCulture);
            }
        }
        
        public static string Msg_a1c_description {
            get {
                return ResourceManager.GetString("Msg_a1c_description", resourceCulture);
            }
        }
        
        public static string Msg_m_cea_description {
            get {
                return ResourceManager.GetString("Msg_m_cea_description", resourceCulture);
            }
        }
        
        public static string Msg_m_psa_description {
            get {
                return ResourceManager.GetString("Msg_m_psa_description", resourceCulture);
            }
        }
        
        public static string Msg_m_afp_description {
            get {
                return ResourceManager.GetString("Msg_m_afp_description", resourceCulture);
            }
        }
        
        public static string Msg_m_ca19_9_description {
            get {
                return ResourceManager.GetString("Msg_m_ca19_9_description", resourceCulture);
            }
        }
        
        public static string Msg_f_cea_description {
            get {
                return ResourceManager.GetString("Msg_f_cea_description", resourceCulture);
            }
        }
        
        public static string Msg_f_ca15_3_description {
            get {
                return ResourceManager.GetString("Msg_f_ca15_3_description", resourceCulture);
            }
        }
        
        public static string Msg_f_ca125_description {
            get {
                return ResourceManager.GetString("Msg_f_ca125_description", resourceCulture);
            }
        }
        
        public static string Msg_f_ca19_9_description {
            get {
                return ResourceManager.GetString("Msg_f_ca19_9_description", resourceCulture);
            }
        }
        
        public static string Msg_hbv_description {
            get {
                return ResourceManager.GetString("Msg_hbv_description", resourceCulture);
            }
        }
        
        public static string Msg_hcv_description {
            get {
                return ResourceManager.GetString("Msg_hcv_description", resourceCulture);
            }
        }
        
        public static string Msg_bmi_description {
            get {
                return ResourceManager.GetString("Msg_bmi_description", resourceCulture);
            }
        }
        
        public static string Msg_HelpContents {
            get {
                return ResourceManager.GetString("Msg_HelpContents", resourceCulture);
            }
        }
        
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string TermOfUse {
            get {
                return ResourceManager.GetString("TermOfUse", resourceCulture);
            }
        }
        
        public static string TermOfUse2 {
            get {
                return ResourceManager.GetString("TermOfUse2", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string License2 {
            get {
                return ResourceManager.GetString("License2", resourceCulture);
            }
        }
        
        public static string License3 {
            get {
                return ResourceManager.GetString("License3", resourceCulture);
            }
        }
        
        public static string License4 {
            get {
                return ResourceManager.GetString("License4", resourceCulture);
            }
        }
        
        public static string Msg_Error {
            get {
                return ResourceManager.GetString("Msg_Error", resourceCulture);
            }
        }
        
        public static string Msg_Ok {
            get {
                // .resx names must differ in more than case, so this reads the Msg_OK text.
                return ResourceManager.GetString("Msg_OK", resourceCulture);
            }
        }
        
        public static string Msg_InputErrorFormat_Large_Small {
            get {
                return ResourceManager.GetString("Msg_InputErrorFormat_Large_Small", resourceCulture);
            }
        }
        
        public static string Msg_InputErrorFormat_LargerThan_Small {
            get {
                return ResourceManager.GetString("Msg_InputErrorFormat_LargerThan_Small", resourceCulture);
            }
        }
    }
}
