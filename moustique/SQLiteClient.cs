/*
 * Wraps one SQLite connection, obtained from the platform through the Xamarin.Forms
 * DependencyService, and uses it to read and write user, test kit, test result, test kind and
 * token rows. getInstance builds the shared instance once and runs CreateDatabases, which creates
 * the tables and the CryptoService that the token methods need, so callers should obtain the
 * object through getInstance. Every method except getInstance and Close takes the static Locker,
 * and the Get methods return null or 0 while the connection is inside a transaction. Each Save
 * method looks for an existing row and then updates it or inserts a new one. The *All methods run
 * a batch in one transaction and roll back and rethrow on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using Xamarin.Forms;

namespace moustique
{
    public sealed class SQLiteClient
    {

        /// <summary>
        /// Static lock shared by all methods of the class. C# locks are re-entrant on the same
        /// thread, so the *All methods can call SaveUserInfo or SaveTestKit while already holding
        /// it.
        /// </summary>
        private static readonly object Locker = new object();
        /// <summary>
        /// Holds the one instance handed out by getInstance. It is null until the first call.
        /// </summary>
        private static SQLiteClient _singletonSQLiteClient;

        /// <summary>
        /// The platform's connection, shared by every method. Its IsInTransaction flag is what the
        /// Get methods check before reading.
        /// </summary>
        private readonly SQLiteConnection _connection;
        /// <summary>
        /// Set in CreateDatabases, not in the constructor. GetResponseToken and SaveResponseToken
        /// depend on it.
        /// </summary>
        private CryptoService _cryptoService;

        /// <summary>
        /// Salt given to the CryptoService when it is built in CreateDatabases.
        /// </summary>
        private readonly string _salt = "SALT_PLACEHOLDER";
        /// <summary>
        /// Passed as the second argument to every Encrypt and Decrypt call. Tokens are therefore
        /// written and read back with the same value.
        /// </summary>
        private readonly string _hash = "HASH_PLACEHOLDER";

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private SQLiteClient()
        {
            _connection = DependencyService.Get<ISQLite>().GetConnection();
        }

        /// <summary>
        /// On the first call this creates the instance and runs CreateDatabases on it. Later calls
        /// return that same object without touching the tables again.
        /// </summary>
        public static SQLiteClient getInstance()
        {
            if (_singletonSQLiteClient == null)
            {
                _singletonSQLiteClient = new SQLiteClient();
                _singletonSQLiteClient.CreateDatabases();
            }
            return _singletonSQLiteClient;
        }

        /// <summary>
        /// Builds the CryptoService and then creates the five tables through sqlite-net
        /// CreateTable. This must run before any token read or write.
        /// </summary>
        public void CreateDatabases()
        {
            lock (Locker)
            {
                _cryptoService = new CryptoService(_salt);
                _connection.CreateTable<ResponceTokenModel>();
                _connection.CreateTable<UserInfoModel>();
                _connection.CreateTable<KensaResultModel>();
                _connection.CreateTable<KensaModel>();
                _connection.CreateTable<TestKindItemModel>();


            }
        }

        #region Get

        /// <summary>
        /// ログインユーザー取得
        /// </summary>
        /// <returns></returns>
        public UserInfoModel GetUserInfo()
        {
            // Returns the first row flagged IsCurrent. It returns null when no row is flagged or a
            // transaction is open.
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                var infos = _connection.Table<UserInfoModel>()
                    .Where(x => x.IsCurrent == true);
                if (infos != null && infos.Count() > 0)
                {
                    var user = infos.First();
                    try
                    {
                        return user;
                    }
                    catch { return null; }
                }

                return null;
            }
        }

        /// <summary>
        /// 検査キット
        /// </summary>
        /// <param name="testKindId"></param>
        /// <returns></returns>
        public int GetGroupIdFromTestKind(int testKindId)
        {
            // Returns the Group of the first test kind row with this TestKindId. It returns 0 both
            // when no row matches and when a transaction is open, so callers cannot tell those
            // cases apart.
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return 0;

                var testKindItem = _connection.Table<TestKindItemModel>().Where(x => x.TestKindId == testKindId).FirstOrDefault();
                if (testKindItem == null)
                    return 0;
                return testKindItem.Group;
            }
        }

        public IEnumerable<TestKindItemModel> GetTestKindItems(int group)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;
                // The query is deferred. It runs when the caller enumerates it, after the lock
                // here has been released.
                return (_connection.Table<TestKindItemModel>().Where(x => x.Group == group));
            }
        }

        public IEnumerable<TestKindItemModel> GetTestKindItemsAll()
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;
                return (_connection.Table<TestKindItemModel>());
            }
        }

        /// <summary>
        /// 検査キット一覧取得
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TestKindItemModel> GetTestKindItems()
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                // Leaves out the rows in groups 1, 2 and 3 and returns every other group.
                return (_connection.Table<TestKindItemModel>()
                    .Where(x => (x.Group != 1) && (x.Group != 2)  && (x.Group != 3)));
            }
        }

        /// <summary>
        /// 検査キット取得
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TestKindItemModel> GetTestKindItemsWithTestKindId(int testKindId)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                return (_connection.Table<TestKindItemModel>()
                    .Where(x => x.TestKindId == testKindId));
            }
        }

        /// <summary>
        /// 検査キット取得
        /// </summary>
        /// <param name="code">version3以上の検査モデル</param>
        /// <returns></returns>
        public TestKindItemModel GetTestKindItem(int code)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                // Looks the kit up by its numeric TestKindId. The string overload below matches by
                // name instead.
                return (_connection.Table<TestKindItemModel>()
                    .Where(x => x.TestKindId == code)).FirstOrDefault();
            }
        }

        /// <summary>
        /// 検査キット取得
        /// </summary>
        /// <param name="kind">version2以下の検査モデル</param>
        /// <returns></returns>
        public TestKindItemModel GetTestKindItem(string kind, bool isJP)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                TestKindItemModel ret;

                // isJP chooses whether kind is compared with the Japanese or the English name
                // column. Only the first match is returned.
                if (isJP)
                {
                    ret = (_connection.Table<TestKindItemModel>()
                        .Where(x => x.TestKindJapanese == kind)).FirstOrDefault();
                }
                else
                {
                    ret = (_connection.Table<TestKindItemModel>()
                        .Where(x => x.TestKindEnglish == kind)).FirstOrDefault();
                }

                return ret;
            }
        }

        public IEnumerable<KensaModel> GetKensaInfo(long userId)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                // Returns every kit row owned by this UserId, in no particular order.
                return (_connection.Table<KensaModel>().Where(x => x.UserId == userId));
            }
        }

        /// <summary>
        /// 検査履歴取得
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KensaModel> GetKensaInfoAll()
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                // Sorts by TestEndDate descending, so the newest test comes first.
                var ret = _connection.Table<KensaModel>().OrderByDescending(x => x.TestEndDate);
                return ret;
            }
        }

        public IEnumerable<KensaResultModel> GetKensaResult(string testKitId)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;
                try
                {
                    // Returns every result row whose QRcode equals the kit id. Each row is one
                    // item of that kit.
                    var ret = _connection.Table<KensaResultModel>()
                        .Where(x => x.QRcode == testKitId);
                    return ret;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// grouping時処理遅い
        /// </summary>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        public IEnumerable<KensaResultModel> GetKensaResultFromItem(string itemCode)
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;
                try
                {
                    // Returns the result rows for one item code across all kits.
                    var ret = _connection.Table<KensaResultModel>()
                        .Where(x => x.ItemCode.Equals(itemCode));
                    return ret;
                }
                catch { return null; }
            }
        }


        public ResponceTokenModel GetResponseToken()
        {
            lock (Locker)
            {
                if (_connection.IsInTransaction)
                    return null;

                var table = _connection.Table<ResponceTokenModel>();
                // Returns null when the token table has no rows. Only the first row is used.
                if (table == null || (table != null && table.Count() <= 0))
                    return null;

                try
                {
                    // The token's three text fields are stored encrypted by SaveResponseToken.
                    // They are decrypted in place here, and any failure in First or Decrypt makes
                    // the method return null.
                    var token = table.First();
                    token.AccessToken = _cryptoService.Decrypt(token.AccessToken, _hash, null);
                    token.Account = _cryptoService.Decrypt(token.Account, _hash, null);
                    token.Qualification = _cryptoService.Decrypt(token.Qualification, _hash, null);
                    return token;
                }
                catch { return null; }
            }
        }

        #endregion


        #region Save

        /// <summary>
        /// Save user info.
        /// Update IsCurrent flag only
        /// </summary>
        /// <param name="userInfoModel"></param>
        public void SaveUserInfo(UserInfoModel userInfoModel)
        {
            lock (Locker)
            {
                // Every stored row is rewritten: the one with the matching UserId gets IsCurrent
                // true and all others get false. When a match exists, only the stored row's flag
                // changes and the other fields of userInfoModel are not written.
                bool isFound = false;

                var users = _connection.Table<UserInfoModel>();
                foreach(var user in users)
                {
                    if(userInfoModel.UserId == user.UserId)
                    {
                        user.IsCurrent = true;
                        _connection.Update(user);
                        isFound = true;
                    }
                    else
                    {
                        user.IsCurrent = false;
                        _connection.Update(user);
                    }
                        
                }





                // isFound stays false when no stored row has the given UserId.
                if (!isFound)
                {
                    // A user not yet stored is inserted as the current one. All older rows were
                    // already cleared above, so the new user is the only row flagged current.
                    userInfoModel.IsCurrent = true;
                    _connection.Insert(userInfoModel);
                }

            }

        }

        public void SaveUserInfoAll(IEnumerable<UserInfoModel> userInfos)
        {
            lock (Locker)
            {
                // SaveUserInfo does not start a transaction of its own. The whole batch therefore
                // commits or rolls back as one, and the exception is rethrown to the caller.
                _connection.BeginTransaction();
                try
                {
                    foreach(var userInfo in userInfos)
                    {
                        SaveUserInfo(userInfo);
                    }

                    _connection.Commit();
                }
                catch
                {
                    _connection.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Upsert keyed on QRcode. Example: a new code is inserted with IsUnread true and returns
        /// true. An existing kit saved with isRead false keeps the stored IsUnread flag, so if that
        /// flag was true and TestStatus is KensaComplete the method returns true, otherwise false.
        /// </summary>
        public bool SaveTestKit(KensaModel kensaModel, bool isRead = false)
        {
            lock (Locker)
            {
                var table = _connection.Table<KensaModel>()
                    .Where(x => x.QRcode.Equals(kensaModel.QRcode));

                if (table == null || (table != null && table.Count() <= 0))
                {
                    kensaModel.IsUnread = true;
                    _connection.Insert(kensaModel);
                    return true;
                }

                // With isRead true, the caller's own IsUnread value is written instead of the
                // stored one, which lets a caller mark a kit as read.
                if (!isRead)
                    kensaModel.IsUnread = table.First().IsUnread;
                _connection.Update(kensaModel);

                    
                if(kensaModel.IsUnread && (kensaModel.TestStatus == (int)CommonDef.KensaStatus.KensaComplete))
                {
                    return true;
                }
                return false;
            }
        }

        public void SaveTestKitAll(IEnumerable<KensaModel> testKits)
        {
            lock (Locker)
            {
                // A transaction is started only if none is open, so this can run inside an outer
                // one. SaveTestKit re-enters Locker on the same thread.
                if(!_connection.IsInTransaction)
                    _connection.BeginTransaction();

                try
                {
                    foreach(var test in testKits)
                    {
                        var newTestResult = SaveTestKit(test);
                    }

                    if (_connection.IsInTransaction)
                        _connection.Commit();
                }
                catch
                {
                    if (_connection.IsInTransaction)
                        _connection.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Save Test Kind Item.
        /// </summary>
        /// <param name="testKindItem"></param>
        /// <returns></returns>
        public int SaveTestKindItem(TestKindItemModel testKindItem)
        {
            lock (Locker)
            {
                // A row matches only when Group, TestKindId and TestItemId are all equal.
                var table = _connection.Table<TestKindItemModel>()
                    .Where(x => x.Group == testKindItem.Group && x.TestKindId == testKindItem.TestKindId);
                var item = table.Where(x => x.TestItemId == testKindItem.TestItemId);

                var ret = 0;
                if (item == null || (item != null && item.Count() <= 0))
                    ret = _connection.Insert(testKindItem);
                else
                {
                    var result = item.First();
                    // Copies the stored row's Id onto the incoming model so that Update overwrites
                    // that row. All the other fields come from the caller.
                    testKindItem.Id = result.Id;
                    ret = _connection.Update(testKindItem);
                }
                // Returns what Insert or Update returned.
                return ret;
            }

        }

        /// <summary>
        /// Save Test Result
        /// Update if KSITEM and QRCODE are the same
        /// </summary>
        /// <param name="testResultModel"></param>
        /// <returns></returns>
        public int SaveTestResult(KensaResultModel testResultModel)
        {
            lock (Locker)
            {
                // A row matches when both QRcode and ItemCode are equal. On a match only
                // ResultValue is copied onto the stored row, and the other fields of
                // testResultModel are ignored.
                var table = _connection.Table<KensaResultModel>()
                    .Where(x => x.QRcode.Equals(testResultModel.QRcode));
                var item = table.Where(x => x.ItemCode == testResultModel.ItemCode);

                if (item == null || (item != null && item.Count() <= 0))
                    return _connection.Insert(testResultModel);
                else
                {
                    var result = item.First();
                    result.ResultValue = testResultModel.ResultValue;
                    return _connection.Update(result);
                }
            }
        }

        /// <summary>
        /// Does the same upsert as SaveTestResult for each item, but inline, inside one
        /// transaction.
        /// </summary>
        public int SaveTestResultAll(IEnumerable<KensaResultModel> testResults)
        {
            int ret = 0;

            lock (Locker)
            {
                if(!_connection.IsInTransaction)
                    _connection.BeginTransaction();

                try
                {
                    foreach (var testResult in testResults)
                    {
                        var table = _connection.Table<KensaResultModel>()
                            .Where(x => x.QRcode.Equals(testResult.QRcode));
                        var item = table.Where(x => x.ItemCode == testResult.ItemCode);

                        if (item == null || (item != null && item.Count() <= 0))
                            ret = _connection.Insert(testResult);

                        else
                        {
                            var result = item.First();
                            result.ResultValue = testResult.ResultValue;
                            _connection.Update(result);
                        }
                    }

                    if (_connection.IsInTransaction)
                        _connection.Commit();
                }
                catch
                {
                    if (_connection.IsInTransaction)
                        _connection.Rollback();
                    throw;
                }
            }
            return ret;
        }

        /// <summary>
        /// Save Response Token
        /// Only first element is valid.
        /// </summary>
        /// <param name="tokenModel"></param>
        /// <returns></returns>
        public int SaveResponseToken(ResponceTokenModel tokenModel)
        {
            int ret = 0;

            lock (Locker)
            {
                // aToken is just another name for tokenModel. The three fields are encrypted on
                // the caller's object before it is stored.
                var aToken = tokenModel;
                aToken.AccessToken = _cryptoService.Encrypt(tokenModel.AccessToken, _hash, null);
                aToken.Account = _cryptoService.Encrypt(tokenModel.Account, _hash, null);
                aToken.Qualification = _cryptoService.Encrypt(tokenModel.Qualification, _hash, null);

                _connection.BeginTransaction();

                var table = _connection.Table<ResponceTokenModel>();
                // With no stored token the model is inserted. Otherwise Update writes it over the
                // row with the model's primary key, so the table is meant to keep a single token.
                if (table == null || (table != null && table.Count() <= 0))
                {
                    tokenModel.Id = 0;
                    _connection.Insert(aToken);
                }
                else
                {

                    _connection.Update(aToken);
                }

                _connection.Commit();
            }

            // Nothing in this method assigns ret, so the result is always 0.
            return ret;
        }
        #endregion

        public int DeleteTestKit(string qrCode)
        {
            int ret = 0;
            lock (Locker)
            {
                _connection.BeginTransaction();

                // Kit rows are removed only when their UserId is -1. Result rows with this QR code
                // are removed whatever kit they belong to.
                var kits = _connection.Table<KensaModel>()
                    .Where(x => (x.UserId == -1) && x.QRcode.Equals(qrCode));

                var results = _connection.Table<KensaResultModel>()
                    .Where(x => x.QRcode.Equals(qrCode));

                foreach (var result in results)
                {
                    ret = _connection.Delete<KensaResultModel>(result.Id);
                }
                foreach (var kit in kits)
                {
                    // Deletes by primary key, using the QR code as the key value.
                    ret = _connection.Delete<KensaModel>(qrCode);
                }
                _connection.Commit();
            }
            return ret;
        }

        /// <summary>
        /// Removes every user whose UserId is not -1, together with that user's kits and the
        /// results of those kits, and then removes every token. Rows belonging to UserId -1 are
        /// kept.
        /// </summary>
        public int ClearCloudDb()
        {
            int ret = 0;
            lock (Locker)
            {
                _connection.BeginTransaction();

                var users = _connection.Table<UserInfoModel>().Where(x => x.UserId != -1);
                foreach (var user in users)
                {
                    // Kit results are deleted before the kit itself, and a user's kits before the
                    // user. Everything happens inside one transaction, so the steps commit
                    // together.
                    var kensas = _connection.Table<KensaModel>().Where(x => x.UserId == user.UserId);
                    foreach(var kensa in kensas)
                    {
                        var results = _connection.Table<KensaResultModel>().Where(x => x.QRcode == kensa.QRcode);
                        foreach (var result in results)
                        {
                            ret = _connection.Delete<KensaResultModel>(result.Id);
                        }
                        ret = _connection.Delete<KensaModel>(kensa.QRcode);
                    }
                    ret = _connection.Delete<UserInfoModel>(user.UserId);
                }

                var tokens = _connection.Table<ResponceTokenModel>();
                foreach (var token in tokens)
                {
                    ret = _connection.Delete<ResponceTokenModel>(token.Id);
                }

                _connection.Commit();
            }
            // ret holds the result of the last Delete performed, or 0 if nothing was deleted.
            return ret;
        }

        /// <summary>
        /// Commits any pending work and closes the shared connection. It does not take Locker, and
        /// the singleton field still points at this instance afterwards.
        /// </summary>
        public void Close()
        {
            _connection.Commit();
            _connection.Close();
        }
    }
}
