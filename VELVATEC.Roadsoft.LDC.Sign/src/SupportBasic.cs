/*
 * Read-only record of a sign support: its ID, UID, PRNo, MP, sign code text and GPS flag.
 * GetSupports loads every support with a given PRNo, ordered by MP, and builds one instance per
 * row. Equals, the == and != operators and GetHashCode all depend only on ID, so two instances
 * with the same ID match whatever their other values.
 */
using System;
using System.Collections.Generic;
using DALRINOR.Common.DB;
using System.Data;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using static DALRINOR.Common.DB.PCL.CommandExtensions;

namespace VELVATEC.Roadsoft.LDC.Sign
{
   public class SupportBasic
   {
      int _UID;
      int _ID;
      int _PRNo;
      decimal _MP;
      string _Signs;
      bool _IsGPS;

      #region static methods
      /// <summary>
      /// Column types are declared before loading, so the values read in the loop below come back
      /// as int, decimal, string and bool.
      /// </summary>
      public static List<SupportBasic> GetSupports( int prno )
      {
         List<SupportBasic> _results = new List<SupportBasic>();
         DataTable dt = new DataTable();

         dt.Columns.Add("UID", typeof(int));
         dt.Columns.Add("ID", typeof(int));
         dt.Columns.Add("MP", typeof(decimal));
         dt.Columns.Add("Signs", typeof(string));
         dt.Columns.Add("IsGPS", typeof(bool));

         // The connection comes from the sign DAL's provider, cast to IDAL to reach
         // ConnectionProvider. The connection and the command are disposed by their using blocks.
         using ( var c = ((DALRINOR.Common.DB.PCL.IDAL)VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL.Sign).ConnectionProvider.CreateConnection() )
         {
            c.Open();

            using ( var cmd = c.CreateCommand() )
            {
               cmd.CommandType = CommandType.Text;
               // The INNER JOIN returns only supports with a matching TTK_Sign_FEA row. The
               // aliases Signs and IsGPS match the columns added above, and ORDER BY s.MP sets the
               // order of the returned list.
               cmd.CommandText = @"SELECT ttk.UID, s.ID, s.MP, s.signsMUTCD as 'Signs', s.bGPS as 'IsGPS'
                                       FROM TTK_Sign_FEA ttk
                                          INNER JOIN SIGN_Support s ON ttk.ID = s.ID
                                       WHERE s.PRNo = @PRNo
                                       ORDER BY s.MP";
               // prno is bound as a parameter rather than inserted into the SQL text.
               cmd.AddParameterWithValue("@PRNo", prno);
               using ( var r = cmd.ExecuteReader())
               {
                  // All rows are copied into the table while the reader is open, so the conversion
                  // loop runs after the database work is finished.
                  dt.Load(r);
               }
            }
            c.Close();
         }

         foreach ( DataRow dr in dt.Rows )
         {
            int id = (int)dr["ID"];
            int uid = (int)dr["UID"];
            decimal mp = (decimal)dr["MP"];
            string Signs = (string)dr["Signs"];
            bool isGPS = (bool)dr["IsGPS"];

            // PRNo comes from the argument, since the query does not select it.
            SupportBasic s = new SupportBasic( id, uid, prno, mp, Signs, isGPS );

            _results.Add( s );
         }
         return _results;
      }
      #endregion

      #region member data and constructors
      /// <summary>
      /// The first argument is stored as ID, which is the identity used by Equals and GetHashCode.
      /// </summary>
      public SupportBasic( int segmentID, int uid, int prno, decimal mp, string signs, bool isGPS )
      {
         _ID = segmentID;
         _UID = uid;
         _PRNo = prno;
         _MP = mp;
         _Signs = signs;
         _IsGPS = isGPS;
      }
      #endregion

      #region Properties

      public decimal MP 
      { 
         [System.Diagnostics.DebuggerStepThrough]
         get { return _MP; } 
      }

      public string Signs
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return _Signs; }
      }

      public int ID
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return _ID; }
      }

      public bool IsGPS
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return _IsGPS; }
      }

      public int PRNo
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return _PRNo; }
      }

      public int UID
      {
         [System.Diagnostics.DebuggerStepThrough]
         get { return _UID; }
      }
      #endregion

      #region Operators equals GetHashCode etc

      /// <summary>
      /// Any argument that is not a SupportBasic becomes null through as, and so compares unequal.
      /// </summary>
      public override bool Equals(object obj)
      {
          return this.Equals(obj as SupportBasic);
      }

      public bool Equals(SupportBasic other)
      {
          // If parameter is null, return false.
          if (Object.ReferenceEquals(other, null))
          {
              return false;
          }

          // Optimization for a common success case.
          if (Object.ReferenceEquals(this, other))
          {
              return true;
          }

          // Only ID is compared. For example, two supports with ID 5 but different MP values are
          // equal.
          return this._ID == other._ID;
      }

      /// <summary>
      /// Null is tested with ReferenceEquals, so this operator does not call itself recursively.
      /// </summary>
      public static bool operator ==(SupportBasic lhs, SupportBasic rhs)
      {
          // Check for null on left side.
          if (Object.ReferenceEquals(lhs, null))
          {
              if (Object.ReferenceEquals(rhs, null))
              {
                  // null == null = true.
                  return true;
              }

              // Only the left side is null.
              return false;
          }
          // Equals handles case of null on right side.
          return lhs.Equals(rhs);
      }

      public static bool operator !=(SupportBasic lhs, SupportBasic rhs)
      {
          return !(lhs == rhs);
      }

      #endregion
      /// <summary>
      /// Hashes ID alone, matching Equals, so equal instances always produce the same hash.
      /// </summary>
      public override int GetHashCode()
      {
         return _ID.GetHashCode();
      }

      public override string ToString()
      {
         // For example, ID 12 gives "SupportID: 12 : " followed by the Signs text.
         return string.Format("SupportID: {0} : {1}", _ID, _Signs);
      }
   }
}
