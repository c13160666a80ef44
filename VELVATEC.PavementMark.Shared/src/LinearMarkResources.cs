/*
 * Supplies the shared cancel icon as the default image for linear mark types.
 */
using System.Drawing;
using VELVATEC.Roadsoft.Shared.Properties;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public class LinearMarkResources
    {
        public static Image DefaultLinearMarkTypeImage
        {
            get { return Resources.cancel; }
        }
    }
}
