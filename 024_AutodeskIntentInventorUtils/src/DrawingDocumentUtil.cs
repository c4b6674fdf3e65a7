using System;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// Drawing views of drawing entities.
    /// </summary>
    public static class DrawingDocumentUtil
    {
        /// <summary>
        /// The drawing view that holds an entity: a view itself; the view of a drawing curve or of
        /// the curve that a geometry intent is on; for a centermark or centerline, the view of its
        /// sheet that its position lies in. Null when there is none.
        /// </summary>
        public static DrawingView GetDrawingView(object entity)
        {
            if (entity is DrawingView)
                return (DrawingView)entity;
            if (entity is GeometryIntent)
                return GetDrawingView(((GeometryIntent)entity).Geometry);
            if (entity is DrawingCurve)
                return ((DrawingCurve)entity).Parent;
            if (entity is Centermark)
                return GetDrawingView(((Centermark)entity).Parent, ((Centermark)entity).Position);
            if (entity is Centerline)
                return GetDrawingView(((Centerline)entity).Parent, ((Centerline)entity).StartPoint);
            return null;
        }

        private static DrawingView GetDrawingView(Sheet sheet, Point2d point)
        {
            foreach (DrawingView view in sheet.DrawingViews)
            {
                if (PointInView(view, point, 0))
                    return view;
            }
            return null;
        }

        /// <summary>
        /// Whether a point of the sheet lies within the view's extent, widened on every side by the
        /// tolerance.
        /// </summary>
        public static bool PointInView(DrawingView view, Point2d point, double tolerance)
        {
            return Math.Abs(point.X - view.Center.X) <= view.Width / 2 + tolerance
                && Math.Abs(point.Y - view.Center.Y) <= view.Height / 2 + tolerance;
        }
    }
}
