/*
 * Holds one framework's jurisdiction, map and distribution versions, projection, state code,
 * license and unit settings, loaded either from a database table or from an INI-style file under
 * section FWINFO, and written back to either. Each loading constructor fills the fields first and
 * only then calls SharedRoadsoftUtils.Initialize, so that call sees the loaded values; only the
 * database constructor also derives OwnershipCode. Map version GUIDs start at a fixed default and
 * are read from the source only when the distribution version reaches a threshold. Equality
 * compares a subset of the settings, and TRACE is defined so the Trace call in the database Save
 * is compiled.
 */
#define TRACE

using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DALRINOR.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
	[Serializable]
	public class FWVersionInfo : IFWVersionInfo, IEquatable<FWVersionInfo>
	{
		/// <summary>
		/// File name that the local-program-data constructor joins with
		/// SharedUtils.FrameworkDataLocalFolder.
		/// </summary>
		public static readonly string FWVER_FILE_NAME = "FWVersionInfo.dat";

		private static readonly Version _GuidDistributionVersion = new Version(3, 5, 0, 0);

		/// <summary>
		/// Both GUID fields are set to this before the version check, so older distributions keep
		/// it. GetDefaultVersionGuid also returns it as text.
		/// </summary>
		public static readonly Guid DEFAULT_MAPVERSION_GUID = new Guid("{8FE998FE-4A28-41E8-985A-D4033114A51D}");

		private const string JURISDICTIONTYPE = "JurisdictionType";

		private const string JURISDICTIONCODE = "JurisdictionCode";

		private const string JURISDICTIONNAME = "JurisdictionName";

		private const string CUSTOMCOUNTIES = "CustomCounties";

		private const string MAPVERSION = "MapVersion";

		private const string MAPVERSIONGUID = "MapVersionGuid";

		private const string MAPMIGRATIONVERSION = "MapMigrationVersion";

		private const string MAPMIGRATIONVERSIONGUID = "MapMigrationVersionGuid";

		private const string DISTRIBUTIONVERSION = "DistributionVersion";

		private const string PROJECTION = "Projection";

		private const string STATECODE = "StateCode";

		private const string LICENSE = "License";

		private const string ISMETRIC = "IsMetric";

		private const string CRASHMODULEENABLED = "CrashModuleEnabled";

		private const string BRIDGEMODULEENABLED = "BridgeModuleEnabled";

		protected string _CustomCountyCodes;

		protected Version _DistributionVersion;

		protected string _MapVersion;

		protected Guid _MapVersionGuid;

		protected string _MapMigrationVersion;

		protected Guid _MapMigrationVersionGuid;

		protected int _JurisdictionCode;

		protected string _JurisdictionName;

		protected FWJurisdictionType _JurisdictionType;

		protected string _Projection;

		protected int _StateCode;

		protected string _LicenseString;

		/// <summary>
		/// Built lazily by the License getter from _LicenseString. Once built, it is not rebuilt
		/// when LicenseString changes later.
		/// </summary>
		private RSLicense _License = null;

		protected bool _IsMetric;

		/// <summary>
		/// Set only after a file load passes every check, or by Save(string). It stays null for the
		/// database and default constructors.
		/// </summary>
		protected string _FWVerInfoFile;

		private const string INI_SECTION = "FWINFO";

		/// <summary>
		/// Assigned only by the database constructor, after the load, because it depends on the
		/// jurisdiction type and code. Every other constructor leaves it at 0.
		/// </summary>
		public int OwnershipCode { get; }

		/// <summary>
		/// Set only during the database load, where a Michigan state code forces it true.
		/// </summary>
		public bool BridgeModuleEnabled { get; private set; }

		public bool CrashModuleEnabled { get; private set; }

		public string CustomCountyCodes
		{
			[DebuggerStepThrough]
			get
			{
				return _CustomCountyCodes;
			}
			[DebuggerStepThrough]
			set
			{
				_CustomCountyCodes = value;
			}
		}

		public Version DistributionVersion
		{
			[DebuggerStepThrough]
			get
			{
				return _DistributionVersion;
			}
			[DebuggerStepThrough]
			set
			{
				_DistributionVersion = value;
			}
		}

		/// <summary>
		/// Getter throws if no distribution version was loaded or set. Setter parses with Version,
		/// so malformed text throws.
		/// </summary>
		public string DistributionVersionString
		{
			[DebuggerStepThrough]
			get
			{
				return _DistributionVersion.ToString();
			}
			[DebuggerStepThrough]
			set
			{
				_DistributionVersion = new Version(value);
			}
		}

		public string FWVerInfoFile
		{
			[DebuggerStepThrough]
			get
			{
				return _FWVerInfoFile;
			}
		}

		public bool IsMetric
		{
			[DebuggerStepThrough]
			get
			{
				return _IsMetric;
			}
			[DebuggerStepThrough]
			set
			{
				_IsMetric = value;
			}
		}

		/// <summary>
		/// True only when the state code is 26. The database load uses it to force both module
		/// flags on.
		/// </summary>
		public bool IsMichigan
		{
			[DebuggerStepThrough]
			get
			{
				return _StateCode == 26;
			}
		}

		/// <summary>
		/// True for MPO, NGV, REG, State and RTPO. Every other type, CPO included, gives false.
		/// </summary>
		public bool IsRegion
		{
			[DebuggerStepThrough]
			get
			{
				FWJurisdictionType jurisdictionType = _JurisdictionType;
				return jurisdictionType == FWJurisdictionType.MPO || jurisdictionType == FWJurisdictionType.NGV || jurisdictionType == FWJurisdictionType.REG || jurisdictionType == FWJurisdictionType.State || jurisdictionType == FWJurisdictionType.RTPO;
			}
		}

		public string MapVersion
		{
			[DebuggerStepThrough]
			get
			{
				return _MapVersion;
			}
			set
			{
				if (_MapVersion != value)
				{
					_MapVersion = value;
				}
			}
		}

		public Guid MapVersionGuid
		{
			[DebuggerStepThrough]
			get
			{
				return _MapVersionGuid;
			}
			set
			{
				if (_MapVersionGuid != value)
				{
					_MapVersionGuid = value;
				}
			}
		}

		public string MapVersionGuidString
		{
			[DebuggerStepThrough]
			get
			{
				return _MapVersionGuid.ToString();
			}
			set
			{
				// Goes through the MapVersionGuid property; text that is not a valid GUID throws
				// FormatException.
				MapVersionGuid = new Guid(value);
			}
		}

		public string MapMigrationVersion
		{
			[DebuggerStepThrough]
			get
			{
				return _MapMigrationVersion;
			}
			set
			{
				if (_MapMigrationVersion != value)
				{
					_MapMigrationVersion = value;
				}
			}
		}

		public Guid MapMigrationVersionGuid
		{
			[DebuggerStepThrough]
			get
			{
				return _MapMigrationVersionGuid;
			}
			set
			{
				if (_MapMigrationVersionGuid != value)
				{
					_MapMigrationVersionGuid = value;
				}
			}
		}

		public string MapMigrationVersionGuidString
		{
			[DebuggerStepThrough]
			get
			{
				return _MapMigrationVersionGuid.ToString();
			}
			set
			{
				MapMigrationVersionGuid = new Guid(value);
			}
		}

		public int JurisdictionCode
		{
			[DebuggerStepThrough]
			get
			{
				return _JurisdictionCode;
			}
			[DebuggerStepThrough]
			set
			{
				_JurisdictionCode = value;
			}
		}

		public string JurisdictionName
		{
			[DebuggerStepThrough]
			get
			{
				return _JurisdictionName;
			}
			[DebuggerStepThrough]
			set
			{
				_JurisdictionName = value;
			}
		}

		/// <summary>
		/// Throws if the name is null, as it is after the default constructor.
		/// </summary>
		public string JurisdictionNameNoSpaces => _JurisdictionName.Replace(" ", string.Empty);

		public FWJurisdictionType JurisdictionType
		{
			[DebuggerStepThrough]
			get
			{
				return _JurisdictionType;
			}
			[DebuggerStepThrough]
			set
			{
				_JurisdictionType = value;
			}
		}

		public RSLicense License
		{
			[DebuggerStepThrough]
			get
			{
				if (_License == null)
				{
					_License = new RSLicense(this, _LicenseString);
				}
				return _License;
			}
		}

		public string LicenseString
		{
			get
			{
				return _LicenseString;
			}
			set
			{
				if (_LicenseString != value)
				{
					_LicenseString = value;
				}
			}
		}

		public string Projection
		{
			[DebuggerStepThrough]
			get
			{
				return _Projection;
			}
			[DebuggerStepThrough]
			set
			{
				_Projection = value;
			}
		}

		public int StateCode
		{
			[DebuggerStepThrough]
			get
			{
				return _StateCode;
			}
			[DebuggerStepThrough]
			set
			{
				_StateCode = value;
			}
		}

		/// <summary>
		/// Leaves every field at its default. Clone relies on this: its object initializer runs
		/// after this constructor, so Initialize sees the unloaded values.
		/// </summary>
		public FWVersionInfo()
		{
			SharedRoadsoftUtils.Initialize(this);
		}

		/// <summary>
		/// The load must come before GetOwnershipCode, which switches on the jurisdiction type and
		/// code it fills.
		/// </summary>
		public FWVersionInfo(IDBConnectionProvider connectionInfo)
		{
			LoadInfoFromDatabase(connectionInfo);
			OwnershipCode = GetOwnershipCode(connectionInfo);
			SharedRoadsoftUtils.Initialize(this);
		}

		public FWVersionInfo(string fwVerFile)
			: this(fwVerFile, false)
		{
		}

		/// <summary>
		/// When ignoreEmptyLicense is true, a file with no License value loads with an empty
		/// license string instead of throwing.
		/// </summary>
		public FWVersionInfo(string fwVerFile, bool ignoreEmptyLicense)
		{
			LoadInfoFromFile(fwVerFile, ignoreEmptyLicense);
			SharedRoadsoftUtils.Initialize(this);
		}

		/// <summary>
		/// The argument is never consulted. Both true and false read FWVER_FILE_NAME from the local
		/// framework data folder, and throw if that folder is missing.
		/// </summary>
		public FWVersionInfo(bool fromLocalProgramDataFolder)
		{
			if (!Directory.Exists(SharedUtils.FrameworkDataLocalFolder))
			{
				throw new DirectoryNotFoundException("Path not found: " + SharedUtils.FrameworkDataLocalFolder);
			}
			string path = Path.Combine(SharedUtils.FrameworkDataLocalFolder, FWVER_FILE_NAME);
			LoadInfoFromFile(path);
			SharedRoadsoftUtils.Initialize(this);
		}

		/// <summary>
		/// Copies through the property setters. OwnershipCode, the module flags, the file path and
		/// the cached license are not copied, so the clone builds its license anew on first use.
		/// </summary>
		public FWVersionInfo Clone()
		{
			return new FWVersionInfo
			{
				JurisdictionType = JurisdictionType,
				JurisdictionCode = JurisdictionCode,
				JurisdictionName = JurisdictionName,
				MapVersion = MapVersion,
				MapMigrationVersion = MapMigrationVersion,
				DistributionVersion = DistributionVersion,
				CustomCountyCodes = CustomCountyCodes,
				Projection = Projection,
				StateCode = StateCode,
				LicenseString = LicenseString,
				IsMetric = IsMetric,
				MapVersionGuid = MapVersionGuid,
				MapMigrationVersionGuid = MapMigrationVersionGuid
			};
		}

		/// <summary>
		/// Maps the jurisdiction to an ownership code. For example, State with state code 26 gives
		/// 26, COU or CIT with code 45 gives 45, and the region types give 0. CON queries the
		/// database for the code, and any type not listed also gives 0.
		/// </summary>
		private int GetOwnershipCode(IDBConnectionProvider connectionProvider)
		{
			int result = 0;
			switch (_JurisdictionType)
			{
			case FWJurisdictionType.State:
				result = _StateCode;
				break;
			case FWJurisdictionType.NGV:
			case FWJurisdictionType.MPO:
			case FWJurisdictionType.REG:
			case FWJurisdictionType.CPO:
			case FWJurisdictionType.RTPO:
				result = 0;
				break;
			case FWJurisdictionType.COU:
			case FWJurisdictionType.CIT:
				result = _JurisdictionCode;
				break;
			case FWJurisdictionType.CON:
				// SQLite databases find the county through the segment table by the CityTwpL
				// column. Other providers use the FIPS lookup table. The scalar is parsed with
				// int.Parse, so a non-numeric result throws.
				if (connectionProvider is SQLiteConnectionInfo)
				{
					result = int.Parse(DALUtils.Inline.GetScalar(connectionProvider, "SELECT DISTINCT COUNTYL FROM FWSegMst WHERE CityTwpL==@code", "@code", _JurisdictionCode).ToSafeString());
				}
				else
				{
					result = int.Parse(DALUtils.Inline.GetScalar(connectionProvider, "SELECT FIPSCO FROM zlkFW_FIPS WHERE FIPSCODE=@code", "@code", _JurisdictionCode).ToSafeString());
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// SQLite reads the table with an inline SELECT, and every other provider calls the
		/// FW_VersionInfo_Select procedure. Both paths hand the table to the same parser and
		/// dispose it afterwards.
		/// </summary>
		private void LoadInfoFromDatabase(IDBConnectionProvider connectionProvider)
		{
			if (connectionProvider is SQLiteConnectionInfo)
			{
				string query = "SELECT * FROM FW_VersionInfo";
				using (DataTable table = DALUtils.Inline.GetDataTable(connectionProvider, query))
				{
					LoadInfoFromDatabase(table);
				}
				return;
			}
			using (DataTable table2 = DALUtils.Procs.GetDataTable(connectionProvider, "FW_VersionInfo_Select", new object[0]))
			{
				LoadInfoFromDatabase(table2);
			}
		}

		/// <summary>
		/// Only the first row is read; extra rows are ignored. A null table, an empty table or a
		/// missing license throws before the GUIDs are touched.
		/// </summary>
		private void LoadInfoFromDatabase(DataTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table", "Parameter 'table' can not be null.");
			}
			if (table.Rows.Count <= 0)
			{
				throw new RSSharedException("FW_VersionInfo table is empty.");
			}
			DataRow dataRow = table.Rows[0];
			// The jurisdiction type column is read as a byte and then cast to the enum.
			_JurisdictionType = (FWJurisdictionType)Convert.ToByte(dataRow["JurisdictionType"]);
			_JurisdictionCode = Convert.ToInt32(dataRow["JurisdictionCode"]);
			_JurisdictionName = dataRow["JurisdictionName"].ToString().RemoveInvalidFilePathCharacters();
			_MapVersion = dataRow["MapVersion"].ToString();
			_MapMigrationVersion = dataRow["MapMigrationVersion"].ToString();
			_DistributionVersion = new Version(dataRow["DistributionVersion"].ToString());
			_CustomCountyCodes = dataRow["CustomCounties"].ToString();
			_Projection = dataRow["Projection"].ToString();
			// Converted through Int16, so a stored value outside the short range throws
			// OverflowException.
			_StateCode = Convert.ToInt16(dataRow["StateCode"]);
			string text = string.Empty;
			if (dataRow["License"] != DBNull.Value)
			{
				text = (string)dataRow["License"];
			}
			if (string.IsNullOrEmpty(text))
			{
				throw new RSSharedException("License information not found in database.");
			}
			// Assigned through the property rather than the field; the lazily built License object
			// is unaffected.
			LicenseString = text;
			_IsMetric = Convert.ToBoolean(dataRow["IsMetric"]);
			bool flag = false;
			// The CrashModuleEnabled column is optional, so tables without it still load with the
			// flag off (unless Michigan).
			if (table.Columns.Contains("CrashModuleEnabled"))
			{
				flag = Convert.ToBoolean(dataRow["CrashModuleEnabled"]);
			}
			// A Michigan row turns the module on even when the column is absent or false.
			CrashModuleEnabled = (flag || IsMichigan);
			bool flag2 = false;
			// The BridgeModuleEnabled column may be missing or hold DBNull. Either case counts as
			// false.
			if (table.Columns.Contains("BridgeModuleEnabled") && dataRow["BridgeModuleEnabled"] != DBNull.Value)
			{
				flag2 = Convert.ToBoolean(dataRow["BridgeModuleEnabled"]);
			}
			BridgeModuleEnabled = (flag2 || IsMichigan);
			_MapVersionGuid = DEFAULT_MAPVERSION_GUID;
			_MapMigrationVersionGuid = DEFAULT_MAPVERSION_GUID;
			if (!(_DistributionVersion >= _GuidDistributionVersion))
			{
				return;
			}
			// Some providers return the GUID columns as 16-byte arrays and others as text, so both
			// forms are handled. Both columns are taken to have the same form as MapVersionGuid.
			if (dataRow["MapVersionGuid"] is byte[])
			{
				_MapVersionGuid = new Guid((byte[])dataRow["MapVersionGuid"]);
				_MapMigrationVersionGuid = new Guid((byte[])dataRow["MapMigrationVersionGuid"]);
				return;
			}
			_MapVersionGuid = new Guid(dataRow["MapVersionGuid"].ToString());
			_MapMigrationVersionGuid = new Guid(dataRow["MapMigrationVersionGuid"].ToString());
		}

		private void LoadInfoFromFile(string fwVerFile)
		{
			LoadInfoFromFile(fwVerFile, false);
		}

		/// <summary>
		/// Checks fields in a fixed order and throws on the first one that is missing.
		/// JurisdictionType uses -1 as a missing marker and StateCode uses 0, while a missing
		/// JurisdictionCode silently becomes 0.
		/// </summary>
		private void LoadInfoFromFile(string fwVerFile, bool ignoreEmptyLicense)
		{
			if (!File.Exists(fwVerFile))
			{
				throw new FileNotFoundException("File Not found: " + fwVerFile);
			}
			IniReader iniReader = new IniReader(fwVerFile);
			iniReader.Section = "FWINFO";
			int num = iniReader.ReadInteger("JurisdictionType", -1);
			if (num == -1)
			{
				throw new RSSharedException("Invalid FW Version file: Missing Jurisdiction Type.");
			}
			_JurisdictionType = (FWJurisdictionType)num;
			_JurisdictionCode = iniReader.ReadInteger("JurisdictionCode", 0);
			_JurisdictionName = iniReader.ReadString("JurisdictionName").RemoveInvalidFilePathCharacters();
			if (_JurisdictionName.IsNullOrEmpty())
			{
				throw new RSSharedException("Invalid FW Version file: Missing Jurisdiction Name.");
			}
			_CustomCountyCodes = iniReader.ReadString("CustomCounties");
			_MapVersion = iniReader.ReadString("MapVersion");
			if (_MapVersion.IsNullOrEmpty())
			{
				throw new RSSharedException("Invalid FW Version file: Missing Map Version.");
			}
			_MapMigrationVersion = iniReader.ReadString("MapMigrationVersion");
			if (_MapMigrationVersion.IsNullOrEmpty())
			{
				throw new RSSharedException("Invalid FW Version file: Missing Map Migration Version.");
			}
			// A missing DistributionVersion defaults to "0.0", which is below the GUID threshold,
			// so such files keep the default GUIDs.
			_DistributionVersion = new Version(iniReader.ReadString("FWINFO", "DistributionVersion", "0.0"));
			_Projection = iniReader.ReadString("Projection");
			if (_Projection.IsNullOrEmpty())
			{
				throw new RSSharedException("Invalid FW Version file: Missing Projection.");
			}
			_StateCode = iniReader.ReadInteger("StateCode", 0);
			if (_StateCode == 0)
			{
				throw new RSSharedException("Invalid FW Version file: Missing State Code.");
			}
			string text = iniReader.ReadString("License");
			if (string.IsNullOrEmpty(text) && !ignoreEmptyLicense)
			{
				throw new RSSharedException("Invalid FW Version file: License information not found in file.");
			}
			LicenseString = text;
			// If the text is not "True" or "False", TryParse leaves IsMetric false; the return
			// value is not checked.
			bool.TryParse(iniReader.ReadString("FWINFO", "IsMetric", "False"), out _IsMetric);
			_MapVersionGuid = DEFAULT_MAPVERSION_GUID;
			_MapMigrationVersionGuid = DEFAULT_MAPVERSION_GUID;
			if (_DistributionVersion >= _GuidDistributionVersion)
			{
				_MapVersionGuid = new Guid(iniReader.ReadString("MapVersionGuid"));
				_MapMigrationVersionGuid = new Guid(iniReader.ReadString("MapMigrationVersionGuid"));
			}
			// Recorded last, so a file that fails validation never becomes the remembered path.
			_FWVerInfoFile = fwVerFile;
		}

		public void Save(SqlDBConnectionInfo connectionInfo)
		{
			if (connectionInfo == null)
			{
				throw new ArgumentNullException("connectionInfo");
			}
			Trace.WriteLine("Saving FWVersionInfo to database.", typeof(FWVersionInfo).Name);
			// Inserts a row through the FW_VersionInfo_Insert procedure with the parameters built
			// by SaveParameters.
			DALUtils.Procs.ExecuteNonQuery(connectionInfo, "FW_VersionInfo_Insert", SaveParameters());
		}

		/// <summary>
		/// Same insert as the connection overload, but it runs inside the caller's transaction, and
		/// the caller commits or rolls back.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException("transaction");
			}
			DALUtils.Procs.ExecuteNonQuery(transaction, "FW_VersionInfo_Insert", SaveParameters());
		}

		private object[] SaveParameters()
		{
			return new object[26]
			{
				"@JurisdictionType",
				_JurisdictionType,
				"@JurisdictionCode",
				_JurisdictionCode,
				"@JurisdictionName",
				_JurisdictionName,
				"@MapVersion",
				_MapVersion,
				"@MapVersionGuid",
				MapVersionGuidString,
				"@MapMigrationVersion",
				_MapMigrationVersion,
				"@MapMigrationVersionGuid",
				MapMigrationVersionGuidString,
				"@DistributionVersion",
				_DistributionVersion.ToString(2),
				"@CustomCounties",
				_CustomCountyCodes,
				"@Projection",
				_Projection,
				"@StateCode",
				_StateCode,
				"@License",
				_LicenseString,
				"@IsMetric",
				_IsMetric
			};
		}

		/// <summary>
		/// Writes the same thirteen settings under FWINFO, but with the full distribution version
		/// string. The module flags are not written, and the object then remembers this path as its
		/// file.
		/// </summary>
		public void Save(string fileName)
		{
			IniReader iniReader = new IniReader(fileName)
			{
				Section = "FWINFO"
			};
			iniReader.Write("JurisdictionType", (int)_JurisdictionType);
			iniReader.Write("JurisdictionCode", _JurisdictionCode);
			iniReader.Write("JurisdictionName", _JurisdictionName);
			iniReader.Write("CustomCounties", _CustomCountyCodes);
			iniReader.Write("MapVersion", _MapVersion);
			iniReader.Write("MapVersionGuid", MapVersionGuidString);
			iniReader.Write("MapMigrationVersion", _MapMigrationVersion);
			iniReader.Write("MapMigrationVersionGuid", MapMigrationVersionGuidString);
			iniReader.Write("DistributionVersion", _DistributionVersion.ToString());
			iniReader.Write("Projection", _Projection);
			iniReader.Write("StateCode", _StateCode);
			iniReader.Write("License", _LicenseString);
			iniReader.Write("IsMetric", _IsMetric);
			_FWVerInfoFile = fileName;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FWVersionInfo);
		}

		public virtual bool Equals(FWVersionInfo other)
		{
			return Equals(other, excludeDistVer: false);
		}

		/// <summary>
		/// Compares map version, jurisdiction code and type, state code, metric flag and, unless
		/// excludeDistVer is set, distribution version. Name, projection, license, custom counties
		/// and GUIDs are ignored.
		/// </summary>
		public virtual bool Equals(FWVersionInfo other, bool excludeDistVer)
		{
			if ((object)other == null)
			{
				return false;
			}
			return MapVersion == other.MapVersion && JurisdictionCode == other.JurisdictionCode && JurisdictionType == other.JurisdictionType && StateCode == other.StateCode && IsMetric == other.IsMetric && (excludeDistVer || DistributionVersion == other.DistributionVersion);
		}

		[DebuggerStepThrough]
		public static bool operator ==(FWVersionInfo lhs, FWVersionInfo rhs)
		{
			// Casting to object avoids calling this operator again while testing for null. Two
			// null operands are equal, and one null operand is unequal.
			if ((object)lhs == null)
			{
				return (object)rhs == null;
			}
			return lhs.Equals(rhs);
		}

		[DebuggerStepThrough]
		public static bool operator !=(FWVersionInfo lhs, FWVersionInfo rhs)
		{
			return !(lhs == rhs);
		}

		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Appends the type only when the name doesn't already contain it, ignoring case.
		/// "Springfield" with CIT gives "Springfield (CIT)", while "Example County" with COU stays
		/// unchanged because "county" contains "cou".
		/// </summary>
		public override string ToString()
		{
			string text = _JurisdictionName;
			if (!_JurisdictionName.ToLower().Contains(_JurisdictionType.ToString().ToLower()))
			{
				text = text + " (" + _JurisdictionType.ToString() + ")";
			}
			return text;
		}

		public string ToString(bool includeFWVersion)
		{
			// Adds the map version after the plain ToString result, such as "Springfield (CIT),
			// FW: v1.2".
			return $"{ToString()}, FW: v{_MapVersion}";
		}

		public string ToRawString()
		{
			// Tab-separated values in a fixed order, with the type as a number and the
			// distribution version cut to two parts. The GUIDs and module flags are left out.
			return $"{(int)JurisdictionType}\t{JurisdictionCode}\t{JurisdictionName}\t{MapVersion}\t{MapMigrationVersion}\t{DistributionVersion.ToString(2)}\t{CustomCountyCodes}\t{Projection}\t{StateCode}\t{LicenseString}\t{IsMetric}";
		}

		/// <summary>
		/// CIT becomes "City/Village of" plus the name. State, COU and CON put the enum name before
		/// "of", as in "COU of Example". Region types give the bare name, and any other value
		/// throws.
		/// </summary>
		public string ToPrettyString()
		{
			switch (_JurisdictionType)
			{
			case FWJurisdictionType.CIT:
				return "City/Village of " + _JurisdictionName;
			case FWJurisdictionType.State:
			case FWJurisdictionType.COU:
			case FWJurisdictionType.CON:
				return _JurisdictionType.ToString() + " of " + _JurisdictionName;
			case FWJurisdictionType.NGV:
			case FWJurisdictionType.MPO:
			case FWJurisdictionType.REG:
			case FWJurisdictionType.CPO:
			case FWJurisdictionType.RTPO:
				return _JurisdictionName;
			default:
				throw new RSSharedException("Unhandled Jurisdiction Type encountered: '" + _JurisdictionType.ToString() + "'");
			}
		}

		/// <summary>
		/// Explicit interface member: reachable only through an IFWVersionInfo reference, and it
		/// returns the default GUID in Guid's standard text form.
		/// </summary>
		string IFWVersionInfo.GetDefaultVersionGuid()
		{
			return DEFAULT_MAPVERSION_GUID.ToString();
		}
	}
}
