/*
 * Draws pavement-marking lines on a TatukGIS vector layer around a road centre arc. ShowMarks
 * sorts the marks by LtoROffset and pairs them from both ends inward. For each pair it asks
 * TatukUtils.CreateOffsetLines for two lines at a shared distance from the centre. ShowMark then
 * adds each line to the layer, and splits a double mark into two more offset lines. A leftover
 * middle mark is drawn on the centre arc itself; when no mark is left over, the centre arc is
 * hidden.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

namespace VELVATEC.PavementMark.Shared.Linear
{
	/// <summary>
	/// Methods for drawing LinearMarks on a map.
	/// </summary>
    public static class LinearMarkDisplay
    {
        public static readonly Color ShapeColor = Color.Orange;
        public static readonly Color ShapeColorSelected = Color.YellowGreen;
        public static readonly Color ShapeOnRouteColor = Color.Red;
        public static readonly Color ShapeOutlineColor = Color.Black;
        public static readonly Color ShapeOutlineColorSelected = Color.Black;

        public const double SHAPE_DOUBLE_LINEAR_MARK_GAP = 2.0;
        public const double SHAPE_LINEAR_MARK_GAP = 16.0;
        public const int SHAPE_LINE_WIDTH = -4;
        public const int SHAPE_OUTLINE_WIDTH = -1;

        /// <summary>
        /// Adds one mark along shpA. A single mark takes its colour and pen style from LeftPartial.
        /// A double mark is split by CreateOffsetLines at doubleLinearMarkShapeGap, and
        /// RightPartial styles s1 while LeftPartial styles s2. Styling is set on the shapes that
        /// AddShape returns, not on the arcs passed in.
        /// </summary>
        public static void ShowMark(LinearMarkType markType, TGIS_ShapeArc shpA,
            TGIS_LayerVector linearMarkLayer, double doubleLinearMarkShapeGap)
        {
            LinearMarkTypePartial partial = markType.LeftPartial;
            // LineStyle is a lookup entry, and its ID is cast directly to the TatukGIS pen style.
            TGIS_PenStyle lineStyle = (TGIS_PenStyle)((LookupValue)partial.LineStyle).ID;
            Color color = partial.Color.Color;

            if(!markType.IsDouble)
            {
                TGIS_ShapeArc svShape = (TGIS_ShapeArc)linearMarkLayer.AddShape(shpA);
                svShape.Params.Line.Color = color;
                svShape.Params.Line.Style = lineStyle;
            }
            else if(markType.IsDouble)
            {
                TGIS_ShapeArc s1;
                TGIS_ShapeArc s2;
                TGIS_ShapeArc svShape = shpA;

                TatukUtils.CreateOffsetLines(svShape, doubleLinearMarkShapeGap, out s1, out s2);
                s1 = (TGIS_ShapeArc)linearMarkLayer.AddShape(s1);
                s1.Params.Line.Color = markType.RightPartial.Color.Color;
                s1.Params.Line.Style = (TGIS_PenStyle)((LookupValue)markType.RightPartial.LineStyle).ID;

                s2 = (TGIS_ShapeArc)linearMarkLayer.AddShape(s2);
                s2.Params.Line.Color = markType.LeftPartial.Color.Color;
                s2.Params.Line.Style = (TGIS_PenStyle)((LookupValue)markType.LeftPartial.LineStyle).ID;
            }
            else
            {
                throw new FeatureParametersException("To many LinearMarkPartials to draw, " +
                                                "LinearMarks  must consist of one or two " +
                                                "LinearMarkPartials. Feature Not Supported.");
            }
        }

        public static void ShowMarks(DirectionOfTravel dot, TGIS_ShapeArc roadCenter, 
                IEnumerable<LinearMark> markys, TGIS_LayerVector linearMarkLayer, 
                double linearMarkShapeGap, double doubleLinearMarkShapeGap)
        {
            List<LinearMark> marks = (from mrk in markys orderby mrk.LtoROffset select mrk).ToList();
            LinearMarkType markType;
            TGIS_ShapeArc s1;
            TGIS_ShapeArc s2;

               // Pairs the ii-th lowest offset with the ii-th highest, starting with the outermost
               // pair at the widest distance. With five marks and a gap of 16, ii 0 draws marks 0
               // and 4 at 32, ii 1 draws marks 1 and 3 at 16, and mark 2 is left for the centre.
               // The lower-offset mark goes on s2, the same side ShowMark gives to LeftPartial.
               for(int ii = 0; ii < marks.Count / 2; ii++)
               {
                   markType = marks[ii].MarkType;
                   LinearMarkType type2 = marks[marks.Count - 1 - ii].MarkType;
                   
                   TatukUtils.CreateOffsetLines(roadCenter, linearMarkShapeGap * ((marks.Count / 2) - ii), out s1, out s2);
                   
                   ShowMark(markType, s2, linearMarkLayer, doubleLinearMarkShapeGap);
                   ShowMark(type2, s1, linearMarkLayer, doubleLinearMarkShapeGap);
               }

               // An odd count leaves the middle mark for the centre arc. An even count, including
               // zero marks, leaves none, so the centre arc is hidden instead.
               if(marks.Count % 2 != 0)
               {
                   LinearMarkType realMarkType = marks[marks.Count / 2].MarkType;
                   ShowMark(realMarkType, roadCenter, linearMarkLayer, doubleLinearMarkShapeGap);
               }
               else
               {
                   roadCenter.IsHidden = true;
               }
        }
    }
}
