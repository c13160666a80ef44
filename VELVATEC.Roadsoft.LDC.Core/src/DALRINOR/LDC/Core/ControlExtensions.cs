using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.LDC.Core
{
    /// <summary>Helpers the module window uses to build its controls in one expression.</summary>
    internal static class ControlExtensions
    {
        /// <summary>Runs <paramref name="action"/> on <paramref name="item"/> and returns the item, so calls can be chained.</summary>
        public static T Apply<T>(this T item, Action<T> action)
        {
            action(item);
            return item;
        }

        /// <summary>The look of the module's square action buttons: the image centred above the text.</summary>
        public static void Default(this Button button)
        {
            button.TextImageRelation = TextImageRelation.ImageAboveText;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.TextAlign = ContentAlignment.MiddleCenter;
            button.UseVisualStyleBackColor = true;
        }
    }
}
