/*
 * Creates and checks expiry licenses for a framework. GenerateKey turns a framework's state code,
 * jurisdiction code and jurisdiction type into a key. GenerateLicense encrypts the expiration date
 * under a hash of that key and stores it in LicenseString. The constructor rebuilds the key and
 * decrypts the date on worker threads. Reads of the date wait on a lock shared with those threads.
 * IsExpired and ExpiresWithin compare the date with a process-wide Now that is captured once.
 */
using System;
using System.Threading;
using DALRINOR.Common.Extensions.PCL;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
	[Serializable]
	public class RSLicense
	{
		public static DateTime Now
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// DateTime.MaxValue marks Now as not yet captured, so the first read fixes the
				// time for the whole process and later reads return that same value.
				if (_Now == DateTime.MaxValue)
				{
					CalculateNow();
				}
				return _Now;
			}
		}

		private static void CalculateNow()
		{
			if (_Now != DateTime.MaxValue)
				return;

			_Now = DateTime.Now;
		}

		public static string GenerateKey(FWVersionInfo framework)
		{
			// The license is bound to these three values, so changing any of them on the
			// FWVersionInfo makes an existing LicenseString fail to decrypt.
			return string.Format("{0}░{1}░{2}", framework.StateCode,framework.JurisdictionCode,(int)framework.JurisdictionType);
		}
		
		public static void GenerateLicense(FWVersionInfo fwVersionInfo, DateTime expirationDate)
		{
			if (fwVersionInfo == null)
				throw new ArgumentNullException("fwVersionInfo", "Parameter 'fwVersionInfo' can not be null.");

			// The date is written with ToString and read back with Convert.ToDateTime, so both
			// sides must use the same culture format.
			string hashstr = DALRINOR.Common.PCL.Security.Security.ReversableEncrypt(DALRINOR.Common.PCL.Security.Security.CreateHashString(RSLicense.GenerateKey(fwVersionInfo)), expirationDate.ToString());
			fwVersionInfo.LicenseString = hashstr;
		}

		public static void GenerateMILicense(FWVersionInfo fwVersionInfo)
		{
			if (fwVersionInfo == null)
				throw new ArgumentNullException("fwVersionInfo", "Parameter 'fwVersionInfo' can not be null.");

			if (fwVersionInfo.StateCode != 26)
				throw new ArgumentOutOfRangeException("fwVersionInfo", "fwVersionInfo.StateCode must be 26 (Michigan)");

			// The state code is checked first, and the license is then issued with a fixed
			// far-future expiration date.
			RSLicense.GenerateLicense(fwVersionInfo, new DateTime(2999, 1, 1));
		}

		[NonSerialized]
		private object _ExpireDateLock = new object();

		public RSLicense(FWVersionInfo fwInfo, string license)
		{
			if (fwInfo == null)
				throw new ArgumentNullException("fwInfo");

			this._K = GenerateKey(fwInfo);
			this._LicenseString = license;

			// have to call start time calc here in case Now is accessed
			// by calc expire date!
			using (var handle = new ManualResetEvent(false))
			{
				// Each worker takes the lock before it sets the handle, so once WaitOne returns
				// the worker already holds the lock, and any ExpireDate read blocks until that
				// worker's calculation has finished.
				ThreadStart ts = new ThreadStart(() => { lock (this._ExpireDateLock) { handle.Set(); CalculateNow(); } });
				ts.BeginInvoke(ar =>
				{
					ts.EndInvoke(ar);
				}, null);
				handle.WaitOne();
				handle.Reset();

				ThreadStart ts2 = new ThreadStart(() => { lock (this._ExpireDateLock) { handle.Set(); CalculateExpireDate(); } });
				ts2.BeginInvoke(ar =>
				{
					ts2.EndInvoke(ar);
				}, null);
				// This second wait guarantees that CalculateExpireDate has taken the lock before
				// the constructor returns.
				handle.WaitOne();
			}

		}

		public DateTime ExpireDate
		{
			get
			{
				DateTime dt;
				lock (this._ExpireDateLock)
				{
					dt = this._ExpireDate;
				}
				return dt;
			}
		}

		public bool IsExpired
		{
			get
			{
				var dt = DateTime.MinValue;
				lock (this._ExpireDateLock)
				{
					dt = this._ExpireDate;
				}
				// An undecryptable license leaves MinValue here, so it counts as expired.
				return Now > dt;
			}
		}

		public string LicenseString
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _LicenseString; }
		}

		private DateTime _ExpireDate;
		private string _LicenseString;
		private string _K;
		private static DateTime _Now = DateTime.MaxValue;

		private void CalculateExpireDate()
		{

			var expstr = DALRINOR.Common.PCL.Security.Security.ReversableDecrypt(DALRINOR.Common.PCL.Security.Security.CreateHashString(this._K), this._LicenseString);
			DateTime dt = DateTime.MinValue;
			try
			{
				// If parsing fails, dt stays DateTime.MinValue and the exception is only traced.
				dt = System.Convert.ToDateTime(expstr);
			}
			catch (FormatException fex)
			{
				System.Diagnostics.Trace.WriteLine("Swallowed exception (" + fex.GetType().Name + ") Converting (" + expstr + ") to DateTime: " + fex.ToHumanReadableString(), typeof(RSLicense).Name);
			}
			this._ExpireDate = dt;
		}

		public static readonly TimeSpan DefaultNagTimeSpan = TimeSpan.FromDays(35);

		public bool ExpiresWithin(TimeSpan timeSpan)
		{
			DateTime now = Now;
			// For example, a license 10 days from expiry with DefaultNagTimeSpan (35 days) returns
			// true, and a license that has already expired gives a negative difference and also
			// returns true.
			return this.ExpireDate - now < timeSpan;
		}

		public override string ToString()
		{
			return string.Format("Expires: {0}", _ExpireDate.ToString("d"));
		}
	}

	public class RSSharedException : Exception
	{
		private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Shared exception has occured";

		public RSSharedException() : this(_DefaultMessage, null) { }
		public RSSharedException(string message) : this(message, null) { }
		public RSSharedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
