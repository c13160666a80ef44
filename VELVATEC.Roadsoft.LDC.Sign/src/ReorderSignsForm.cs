/*
 * Lets the user change the order of the signs on one support with up/down buttons in a property
 * grid, and reports through SignsReordered whether any move was made. The constructor keeps the
 * SupportDetails and fills the grid. Each sign gets a root category labelled with its MUTCD code,
 * holding an up/down property whose id is the sign ID. Each button press maps the grid property
 * back to the sign in SupportDetails.Signs and takes the Ordering of its list neighbour as the
 * target. It then calls Reorder, reloads the signs by support ID, rebuilds the grid and reselects
 * the moved sign.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.Common.Utils;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
   public partial class ReorderSignsForm : RSLDCBaseForm
   {
      #region Properties
      /// <summary>
      /// This form only ever sets this to true, after a move reaches Reorder, so the caller can
      /// read it once the form closes to decide whether to refresh.
      /// </summary>
      public bool SignsReordered { get; set; }
      #endregion

      #region Member Data
      private SupportDetails _SupportDetails;
      #endregion 


      public ReorderSignsForm(SupportDetails supportDetails)
      {

         // InitializeComponent must run first because it creates the grid that the populate step
         // clears and fills.
         InitializeComponent();
         this._SupportDetails = supportDetails;
         this.Populate_SignListSmartPropertyGrid();
      }

      #region form events
      private void _SignListSmartPropertyGrid_PropertyUpDown(object sender, VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs e)
      {
         try
         {

            PropertyEnumerator _ActiveSign = e.PropertyEnum;
            // These mark the ends of the range: the first sign in the support's list and the last
            // unarchived one. Pressing past either end returns without changes.
            PropertyEnumerator _FirstSign = _SignListSmartPropertyGrid.FindProperty(_SupportDetails.Signs.First().ID);
            PropertyEnumerator _LastSign = _SignListSmartPropertyGrid.FindProperty(_SupportDetails.Signs.Last(_s => !_s.ArchiveInd ).ID);

            //NOTE: Signs are ALWAYS derived from support, not OMSign in library view.
            //Always access in the list, as the sign may be modified already, not library.
            VELVATEC.Roadsoft.Sign.PCL.OM.Sign activeSign = _SupportDetails.Signs.First(_s => _s.ID == e.PropertyEnum.Property.Id);
            // The index is a position in SupportDetails.Signs, so the neighbour used below is the
            // adjacent list entry, not necessarily the adjacent row in the grid.
            int activeSignIndex = _SupportDetails.Signs.IndexOf(activeSign);

            // This defaults to the current Ordering, so a button other than Up or Down leads to a
            // Reorder to the same value.
            int supportSignProposedOrdering = activeSign.Ordering;

            switch( e.ButtonPressed )
            {
               case PropertyUpDownEventArgs.UpDownButtons.Up :

                  if (_ActiveSign == _FirstSign)
                  {
                     return;
                  }

                  // Up takes the Ordering of the previous list entry. For example, if that entry
                  // has Ordering 2, the active sign is reordered to 2.
                  supportSignProposedOrdering = _SupportDetails.Signs[activeSignIndex - 1].Ordering;

                  break;
               case PropertyUpDownEventArgs.UpDownButtons.Down :
               if (_ActiveSign == _LastSign)
                  {
                     return;
                  }

                  // Down takes the Ordering of the next list entry. Its guard stops at the last
                  // unarchived sign rather than at the list's last entry.
                  supportSignProposedOrdering = _SupportDetails.Signs[activeSignIndex + 1].Ordering;
                  break;
            }


            // Both guard returns happen before BeginUpdate, so no update batch is opened when
            // nothing moves.
            this._SignListSmartPropertyGrid.BeginUpdate();
            // Reorder changes the orderings through the sign itself. The support's sign list is
            // then reloaded by support ID, so every sign's Ordering reflects the result before the
            // grid is rebuilt.
            activeSign.Reorder(supportSignProposedOrdering);
            
            //redo the supportdetails.
            this._SupportDetails.PopulateSigns(((Support)this._SupportDetails).ID);
            Populate_SignListSmartPropertyGrid();


            this._SignListSmartPropertyGrid.EndUpdate();
            // Rebuilding the grid selects the top sign, so the moved sign is reselected by its ID
            // to keep the user's focus on it.
            this._SignListSmartPropertyGrid.SelectProperty(this._SignListSmartPropertyGrid.FindProperty(activeSign.ID));
            this.SignsReordered = true;

         }

         catch (System.Exception ex)
         {
            // A failure in the lookup, the reorder or the reload is shown to the user instead of
            // propagating out of the grid event.
            CommonUtils.DisplayException(ex, this);
         }
      }

      #endregion

      #region private helpers
      /// <summary>
      /// Clears and refills the grid from _SupportDetails. With null details the grid is left
      /// empty.
      /// </summary>
      private void Populate_SignListSmartPropertyGrid()
      {
         int firstPlacedSignID = -1;
         this.
            _SignListSmartPropertyGrid.Clear();

         if ( this._SupportDetails != null )
         {
            PropertyEnumerator _topPropertyEnum = null;
            // Unarchived signs come first, because false sorts before true, and each group is
            // sorted by descending Ordering. For example, unarchived Orderings 3 and 1 plus an
            // archived 2 show as 3, 1, 2.
            foreach ( VELVATEC.Roadsoft.Sign.PCL.OM.Sign _s in
                                                                                                 this._SupportDetails.Signs
                                                                                                 .OrderBy(_s => _s.ArchiveInd)//all unarchived first!!
                                                                                                 .ThenByDescending(_s => _s.Ordering))
            {
               // This records the ID of the first sign shown, which is selected after the loop.
               if (firstPlacedSignID == -1)
               {
                  firstPlacedSignID = _s.ID;
               }
               
               _topPropertyEnum = _SignListSmartPropertyGrid.AppendRootCategory(0, ((SignLibraryItem)_s).MUTCDCode.ToString());

               // The sign ID is used as the property id, which is how the up/down handler and
               // FindProperty map rows back to signs.
               PropertyEnumerator _signPropertyEnum = _SignListSmartPropertyGrid.AppendManagedProperty(
                                                                     _topPropertyEnum, 
                                                                     _s.ID,
                                                                     "", 
                                                                     typeof(string), 
                                                                     "", 
                                                                     "");


               _signPropertyEnum.Property.Feel = _SignListSmartPropertyGrid.GetRegisteredFeel("updown");
               _signPropertyEnum.Property.Comment = ((SignLibraryItem)_s).MUTCDDescription.ToString();
               // Triple row height leaves room for the 48 by 48 sign image drawn in the value
               // cell.
               _signPropertyEnum.Property.HeightMultiplier = 3;
               _signPropertyEnum.Property.Value.ImageSource = VisualHint.SmartPropertyGrid.PropertyGrid.ImageSources.User;
               System.Drawing.Size dimension = new System.Drawing.Size(48, 48);
            // The sign's Image value is converted through ImageConverter into a drawable Image for
            // the value cell.
            System.Drawing.Image signImage = (System.Drawing.Image)new System.Drawing.ImageConverter().ConvertFrom(((SignLibraryItem)_s).Image);
            _signPropertyEnum.Property.Value.Image = signImage;

               _signPropertyEnum.Property.Value.ImageSize = dimension;
               

            }

            // No sign was placed, so a placeholder category tells the user the support has none.
            if ( firstPlacedSignID == -1)
            {
               _topPropertyEnum = _SignListSmartPropertyGrid.AppendRootCategory(0, "No Signs on support");
            }
             _SignListSmartPropertyGrid.SelectProperty(_SignListSmartPropertyGrid.FindProperty(firstPlacedSignID));
            // A zero-width label column gives the whole row to the image and value.
            this._SignListSmartPropertyGrid.LeftColumnWidth = 0;


         }
      }
      #endregion
   }
}
