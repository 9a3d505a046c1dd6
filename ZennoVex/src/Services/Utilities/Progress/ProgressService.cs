using System;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.Services.Utilities.Progress {
	public class ProgressService : BaseVm, IProgressService {

		#region Private Fields

		private volatile int _progressCount;
		private readonly object _mutex = new object();
		private Task _lastTask;

		#endregion

		#region Publically Available Events

		public static event EventHandler<bool> OnProgressStateChanged;

		#endregion

		#region Calculated properties

		public bool IsProgress {
			get {
				lock (_mutex) {
					return _progressCount > 0;
				}
			}
		}

		#endregion

		#region Constructor

		public ProgressService() { }

		#endregion

		#region Logic

		public void OnProgressStarted() {
			lock (_mutex) {
				_progressCount++;
			}
			InvalidateProgress();
		}

		/// <summary>
		/// Only the 0→1 and 1→0 transitions post a change; deeper nesting returns early. Each post
		/// waits 500 ms and is chained after the previous one, so show and hide events stay in
		/// order.
		/// </summary>
		private async void InvalidateProgress() {
			bool progressToPost;
			Task previousTask;
			var postTask = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			lock (_mutex) {
				switch (_progressCount) {
					case 0:
						progressToPost = false;
						break;
					case 1:
						progressToPost = true;
						break;
					default:
						return;
				}
				// Taken and replaced under the lock that picked the value, so concurrent calls chain
				// one after another in that order and none awaits the same post as another.
				previousTask = _lastTask;
				_lastTask = postTask.Task;
			}

			try {

				// Awaiting the previous post keeps a quick start/finish pair from arriving as
				// hide-then-show.
				if (previousTask != null) {
					await previousTask;
				}

				await Task.Run(
					async () => {
						await Task.Delay(500);

						Xamarin.Forms.Device.BeginInvokeOnMainThread(
							() => {
								// A show that lands after the count fell back to zero (a finish or
								// ResetProgress meanwhile) posts false, so no indicator stays up.
								OnProgressStateChanged?.Invoke(this, progressToPost && IsProgress);
							});
					});
			} catch ( Exception e ) {
				e.TrackError();
			} finally {
				postTask.SetResult(true);
			}
		}

		public void OnProgressFinished() {
			lock (_mutex) {
				// Clamped at zero so an extra finish cannot leave the count negative and block the
				// next 0→1 transition.
				_progressCount--;
				if (_progressCount < 0) {
					_progressCount = 0;
				}
			}
			InvalidateProgress();
		}

		#endregion

		#region Helpers and Utils

		public void ResetProgress() {
			lock ( _mutex ) {
				_progressCount = 0;
			}
			// Raised directly on the calling thread with no delay, unlike InvalidateProgress.
			OnProgressStateChanged?.Invoke( this, IsProgress );
		}

		#endregion

	}
}
