using System.Collections.Generic;
using System.Linq;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    public class ShapeGroupSelectionViewModel
    {
        public ShapeGroupSelectionViewModel(List<ShapeGroupSelectionOption> selectionOptions)
        {
            SelectionOptions = selectionOptions;
            // Starts on the first option. An empty list leaves the selection null, and a null list
            // throws.
            CurrentSelectionOption = selectionOptions.FirstOrDefault();
        }

        public List<ShapeGroupSelectionOption> SelectionOptions { get; }
        public ShapeGroupSelectionOption CurrentSelectionOption { get; set; }
    }
}
