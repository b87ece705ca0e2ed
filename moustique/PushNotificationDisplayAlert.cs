/*
 * Shows OK/Cancel alerts for push notifications through Prism's IPageDialogService and returns the
 * user's choice. The general alert picks its title from SettingsProperties.IsSyncKensaResult. The
 * top alert always uses the test-result title. Both return false without showing anything when no
 * dialog service was given.
 */
using System;
using System.Threading.Tasks;
using Prism.Services;

namespace moustique
{
	/// <summary>
	/// 特定のサービスだけDIの依存関係の解決が出来ないので
	/// PageDialogServiceを使用する処理はこのクラスに切り分ける
	/// </summary>
	public class PushNotificationDisplayAlert
	{
		/// <summary>
		/// PageDialogService
		/// </summary>
		IPageDialogService _pageDialogService;

		/// <summary>
		/// Leaves _pageDialogService null, so both Show methods return false at once.
		/// </summary>
		public PushNotificationDisplayAlert()
		{
		}

		/// <summary>
		/// 特定のサービスはPageDialogServiceなのでコンストラクタでDIにより与える
		/// </summary>
		/// <param name="pageDialogService">Page dialog service.</param>
		public PushNotificationDisplayAlert(IPageDialogService pageDialogService)
		{
			// Passing null here has the same effect as the parameterless constructor.
			this._pageDialogService = pageDialogService;
		}

        /// <summary>
        /// プッシュ通知受信時に端末画面下部に表示されるダイアログを表示する
		/// 検査結果同期中であれば検査結果用のタイトルで表示する
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ShowDisplayAlertInfo()
		{
			if (this._pageDialogService != null) {
				// The flag is read each time the method runs, so the title follows the sync state
				// at the moment the alert is shown.
				if (SettingsProperties.IsSyncKensaResult) {
					// Completes with true when the user taps OK, the accept button, and false when
					// they tap Cancel.
					return await this._pageDialogService.DisplayAlert(
						Resources.Dlg_Msg_Notification_KensaResultTitle,
						Resources.Dlg_Msg_NotificationBody,
						Resources.Msg_OK,
						Resources.Msg_Cancel
					);
				} else {
					return await this._pageDialogService.DisplayAlert(
						Resources.Dlg_Msg_Notification_InfoTitle,
						Resources.Dlg_Msg_NotificationBody,
						Resources.Msg_OK,
						Resources.Msg_Cancel
					);
				}
			} else {
				return false;
			}
		}

		/// <summary>
		/// プッシュ通知受信時にTop上部に表示されるダイアログを表示する
		/// </summary>
		/// <returns>The display alert top kensa result.</returns>
		public async Task<bool> ShowDisplayAlertTopKensaResult()
		{
			if (this._pageDialogService != null) {
				// Does not check IsSyncKensaResult; it pairs the test-result title with the top
				// body text.
				return await this._pageDialogService.DisplayAlert(
					Resources.Dlg_Msg_Notification_KensaResultTitle,
					Resources.Dlg_Msg_NotificationBodyTop,
					Resources.Msg_OK,
					Resources.Msg_Cancel
				);
			} else {
				return false;
			}
		}
	}
}
