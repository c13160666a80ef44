namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// The work a work order asks for on a support or one of its signs (SIGN_WOSuppSign). SignID 0
    /// means the support itself.
    /// </summary>
    public class WorkOrderAsset
    {
        public WorkOrderAsset(int supportID, int signID, WorkTypeLookupValue workType)
        {
            SupportID = supportID;
            SignID = signID;
            WorkType = workType;
        }

        public int SupportID { get; }

        public int SignID { get; }

        public WorkTypeLookupValue WorkType { get; }
    }
}
