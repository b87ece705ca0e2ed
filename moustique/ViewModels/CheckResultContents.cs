using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace moustique.ViewModels
{
    /// <summary>
    /// Posts the values of the medical-check input page to the local store: a new record with its
    /// date, sex, height and weight, or new values for the stored record with a given kit id.
    /// </summary>
    public class CheckResultContents
    {
        private readonly ILocalContents _localContents = new LocalContentsService();

        /// <summary>
        /// The record last posted, read back from the store with display names once it is saved.
        /// </summary>
        public Task<MstqTestContents> Posted { get; private set; }

        /// <summary>
        /// Only the values change; the record keeps its date, sex, height and weight.
        /// </summary>
        public void Post(string kensaKind, string qrCode, List<KensaResultModel> results)
        {
            var contents = _localContents.GetContents(qrCode);
            // Stored under the kind the caller names, with the results stamped with its kit id.
            contents._Kensa.TestKind = kensaKind;
            results.ForEach(x => x.QRcode = qrCode);
            contents._checkResultContents.ImportModel(results);
            Posted = Save(contents);
        }

        public void Post(string kensaKind, List<KensaResultModel> results, DateTime inputDate, int sex, double height, double weight)
        {
            var contents = new MstqTestContents();
            contents.CreateLocal(kensaKind, results, sex);
            contents.SetSex(sex);
            contents.SetHeight(height);
            contents.SetWeight(weight);
            contents.SetKensaDate(inputDate);
            Posted = Save(contents);
        }

        private async Task<MstqTestContents> Save(MstqTestContents contents)
        {
            await _localContents.SaveTestContents(contents);
            return _localContents.GetContents(contents.GetKensaKitId());
        }
    }
}
