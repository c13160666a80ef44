/*
 * Items with an ID, a name, settable visibility and display priority, and a Save method;
 * IOrderableWithImage adds a read-only Image.
 */
using System.Drawing;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface IOrderable
    {
        bool Visible { get; set; }

        int ID { get; }

        int DisplayPriority { get; set; }

        string Name { get; }

        void Save();
    }

    public interface IOrderableWithImage : IOrderable
    {
        Image Image { get; }
    }
}
