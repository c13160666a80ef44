/*
 * Writes an edited sign's details back to an existing SIGN row through one parameterised UPDATE,
 * keyed by both the sign and its support.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	public class SignDetailsDAL : DALBase, ISignDetailsDAL
	{
		public SignDetailsDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

		/// <summary>
		/// Only the row whose ID and SupportID both match is changed; if none matches, the
		/// statement affects nothing and no row is added. IsUpdated is set to 1 on every save. The
		/// retro types, retro products, substrate material and Mutcd objects are dereferenced for
		/// their ID or Code, so each must be non-null or the call throws before the database is
		/// reached.
		/// </summary>
		public void Save(SignDetails signDetails)
		{
			// The arguments after the SQL are name/value pairs bound by name, so their order need
			// not follow the SET list. DateInst is fed from @DateInstalled and SizeUnit from
			// WidthUnit.
			Inline.ExecuteNonQuery(ConnectionProvider, true,
				@"UPDATE [SIGN]
            SET [BottomHt] = @BottomHt ,
                [sDesc] = @sDesc ,
                [DirFaces] = @DirFaces ,
                [Height] = @Height ,
                [Memo] = @Memo ,
                [MUTCD] = @MUTCD ,
                [PayCode] = @PayCode ,
                [SightDist] = @SightDist ,
			       [sSize] = @sSize ,
			       [SizeUnit] = @SizeUnit ,
			       [SubstrMat] = @SubstrMat ,
			       [UserInvNo] = @UserInvNo ,
			       [Width] = @Width ,
			       [BackgrdRetroType] = @BackgrdRetroType ,
			       [BackgrdProduct] = @BackgrdProduct ,
			       [BackgrdLotNo] = @BackgrdLotNo ,
			       [LegendRetroType] = @LegendRetroType ,
			       [LegendProduct] = @LegendProduct ,
			       [LegendLotNo] = @LegendLotNo ,
			       [DateInst] = @DateInstalled ,
			       [OriginalDateInst] = @OriginalDateInst ,
                [RSfaces] = @RSfaces ,
                [Ordering] = @Ordering ,
                [TCONumber] = @TCONumber,
                [IsUpdated] = 1
            WHERE [ID] = @ID AND [SupportID] = @SupportID",
				"@ID", signDetails.ID,
				"@SupportID", signDetails.SupportID,
				"@BackgrdRetroType", signDetails.BackgroundRetroType.ID,
				"@BackgrdProduct", signDetails.BackgroundRetroProduct.ID,
				"@BackgrdLotNo", signDetails.BackgroundLotNumber,
				"@BottomHt", signDetails.BottomHeight,
				"@DateInstalled", signDetails.DateInstalled,
				"@OriginalDateInst", signDetails.OriginalDateInstalled,
				"@sDesc", signDetails.Description,
				"@DirFaces", signDetails.DirectionFaces,
				"@Height", signDetails.Height,
				"@LegendRetroType", signDetails.LegendRetroType.ID,
				"@LegendProduct", signDetails.LegendRetroProduct.ID,
				"@LegendLotNo", signDetails.LegendLotNumber,
				"@Memo", signDetails.Memo,
				"@MUTCD", signDetails.Mutcd.Code,
				"@PayCode", signDetails.PayCode,
				"@RSfaces", signDetails.RSfaces,
				"@SightDist", signDetails.SightDistance,
				"@sSize", signDetails.Size,
				"@SizeUnit", signDetails.WidthUnit,
				"@SubstrMat", signDetails.SubstrateMaterial.ID,
				"@UserInvNo", signDetails.InventoryNumber,
				"@Width", signDetails.Width,
				"@TCONumber", signDetails.TCONumber,
				"@Ordering", signDetails.Ordering
			);
		}
	}
}
