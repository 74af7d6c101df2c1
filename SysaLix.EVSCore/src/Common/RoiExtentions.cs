/*
 * Geometry helpers for regions of interest. The Transform overloads pass an ROI through a
 * position-correction matrix and return a new ROI. Each maps the centre, or every polygon vertex,
 * with EVSArithmCaller.PositionCorrection.transform, copies sizes and, for most kinds, shifts
 * angle fields by the correction angle. The point builders turn set-type ROIs into integer polygon
 * outlines, using PointsNumber4MaskRegion vertices for curved shapes, and GetOutputRoiData maps
 * ROIs to render shapes. ROI kinds that no switch case handles give an empty array, null slots or
 * a null result.
 */
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.GraspRoi;
using SysaLix.EVSCore.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SysaLix.EVSCore.Common
{
    public static class RoiExtentions
    {


        /// <summary>
        /// Vertex count for circle, ellipse, ring and sector outlines; it is static, so changing it
        /// affects every outline built afterwards by any caller.
        /// </summary>
        public static int PointsNumber4MaskRegion { get; set; } = 100;





        /// <summary>
        /// Maps the centre through the correction matrix, then builds a new line ROI at the mapped
        /// point. Width, height and scan-line group are copied and the correction angle is added,
        /// so an angle of 10 with a correction of 5 becomes 15. The input ROI is left as it was.
        /// </summary>
        public static GraspLineRoi Transform(this GraspLineRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {
            float X = roi.CenterX;
            float Y = roi.CenterY;
            // transform writes the corrected coordinates back into X and Y through its ref
            // arguments, which is why they are copied into locals first.
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new GraspLineRoi()
            {

                DisplayName = roi.DisplayName,
                Width = roi.Width,
                Height = roi.Height,
                ScanLineGroup = roi.ScanLineGroup,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Same steps as the line overload, for a point ROI: mapped centre, copied size and
        /// scan-line group, angle plus correction.
        /// </summary>
        public static GraspPointRoi Transform(this GraspPointRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {

            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);


            var transformedRoi = new GraspPointRoi()
            {

                DisplayName = roi.DisplayName,
                Width = roi.Width,
                Height = roi.Height,
                ScanLineGroup = roi.ScanLineGroup,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Besides the rotation angle, the arc's start and end angles are shifted by the same
        /// correction angle. Radii, InnerToOuter and the scan-line group are copied unchanged.
        /// </summary>
        public static GraspCircleRoi Transform(this GraspCircleRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {
            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new GraspCircleRoi()
            {

                DisplayName = roi.DisplayName,
                InnerRadius = roi.InnerRadius,
                OuterRadius = roi.OuterRadius,
                InnerToOuter = roi.InnerToOuter,
                ScanLineGroup = roi.ScanLineGroup,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle,
                StartAngle = roi.StartAngle + positionCorrectionInfo.Angle,
                EndAngle = roi.EndAngle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }

        /// <summary>
        /// Centre mapped, width and height copied, correction angle added.
        /// </summary>
        public static SetRectRoi Transform(this SetRectRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {
            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetRectRoi()
            {
                DisplayName = roi.DisplayName,
                Width = roi.Width,
                Height = roi.Height,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Centre mapped, radius copied, correction angle added.
        /// </summary>
        public static SetCircleRoi Transform(this SetCircleRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {

            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetCircleRoi()
            {
                DisplayName = roi.DisplayName,
                Radius = roi.Radius,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Inner and outer radii are copied unchanged while the centre is mapped and the correction
        /// angle added.
        /// </summary>
        public static SetRingRoi Transform(this SetRingRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {
            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetRingRoi()
            {
                DisplayName = roi.DisplayName,
                InnerRadius = roi.InnerRadius,
                OuterRadius = roi.OuterRadius,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Width and height stay the ellipse's full axes; only centre and angle change.
        /// </summary>
        public static SetEllipseRoi Transform(this SetEllipseRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {

            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetEllipseRoi()
            {
                DisplayName = roi.DisplayName,
                Width = roi.Width,
                Height = roi.Height,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// As with the grasp circle, start and end angles shift together with the rotation angle;
        /// both radii are copied.
        /// </summary>
        public static SetSectorRoi Transform(this SetSectorRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {

            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetSectorRoi()
            {
                DisplayName = roi.DisplayName,
                InnerRadius = roi.InnerRadius,
                OuterRadius = roi.OuterRadius,
                Location = originPoint,
                Angle = roi.Angle + positionCorrectionInfo.Angle,
                StartAngle = roi.StartAngle + positionCorrectionInfo.Angle,
                EndAngle = roi.EndAngle + positionCorrectionInfo.Angle
            };

            return transformedRoi;
        }
        /// <summary>
        /// Polygons carry no centre here, so each vertex is transformed on its own. ToArray
        /// produces a new array of PointF values, so writing the mapped coordinates into it leaves
        /// the source ROI's points unchanged.
        /// </summary>
        public static SetPolygonRoi Transform(this SetPolygonRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {

            PointF[] points = roi.Points.ToArray();
            for (int i = 0; i < points.Length; i++)
            {
                float X = points[i].X, Y = points[i].Y;
                EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
                // PointF is a value type, so the mapped coordinates must be stored back into the
                // array element itself rather than into a copy.
                points[i].X = X;
                points[i].Y = Y;
            }

            var transformedRoi = new SetPolygonRoi()
            {
                DisplayName = roi.DisplayName,
                Points = points
            };

            return transformedRoi;
        }
        /// <summary>
        /// Maps only the location; width, height, line width and radius are copied as they are.
        /// </summary>
        public static SetCrossRoi Transform(this SetCrossRoi roi, PositionCorrectionInfo positionCorrectionInfo)
        {
            float X = roi.CenterX;
            float Y = roi.CenterY;
            EVSArithmCaller.PositionCorrection.transform(positionCorrectionInfo.TransformMatrix, ref X, ref Y);
            PointF originPoint = new PointF(X, Y);

            var transformedRoi = new SetCrossRoi()
            {
                DisplayName = roi.DisplayName,
                Width = roi.Width,
                Height = roi.Height,
                LineWidth = roi.LineWidth,
                Radius = roi.Radius,
                Location = originPoint,

            };

            return transformedRoi;
        }
        /// <summary>
        /// Measures how far the matrix turns the segment from p0 to p1. It takes the segment's
        /// direction with Atan2 before and after mapping both ends, and returns the difference
        /// scaled to degrees. The mapped p0 is also written back through p0Tx and p0Ty.
        /// </summary>
        private static float GetRotatedAngleInDegree(float p0x, float p0y, float p1x, float p1y,
            ref float p0Tx, ref float p0Ty,
            float[] matrix)
        {
            float diffX = p1x - p0x;
            double angle0 = Math.Atan2(p1y - p0y, diffX);
            p0Tx = p0x;
            p0Ty = p0y;
            float p1Tx = p1x;
            float p1Ty = p1y;
            EVSArithmCaller.PositionCorrection.transform(matrix, ref p0Tx, ref p0Ty);
            EVSArithmCaller.PositionCorrection.transform(matrix, ref p1Tx, ref p1Ty);

            float diffTX = p1Tx - p0Tx;
            double angle1 = Math.Atan2(p1Ty - p0Ty, diffTX);
            return (float)((angle1 - angle0) * 180d / 3.14f);
        }

        /// <summary>
        /// Builds an integer outline for set-type shapes. Ellipses use half the width and height as
        /// semi-axes, and a ring gives its outer circle when okPoints is true and its inner circle
        /// otherwise. Polygon vertices are truncated toward zero by the int cast, so (3.7, -2.4)
        /// becomes (3, -2). Any other kind, including grasp ROIs, crosses and null, returns an
        /// empty array.
        /// </summary>
        public static Point[] GetRoiPoints(IRoiData roiData, bool okPoints = true)
        {
            var roiPoints = new Point[0];
            switch (roiData)
            {
                case SetRectRoi rect:
                    roiPoints = CommonFunc.CreateROI.createRect(rect.CenterX, rect.CenterY, rect.Width, rect.Height, rect.Angle);
                    break;
                case SetCircleRoi circleRegion:
                    roiPoints = CommonFunc.CreateROI.createCircle(circleRegion.CenterX, circleRegion.CenterY, circleRegion.Radius, PointsNumber4MaskRegion);
                    break;
                case SetEllipseRoi s:
                    roiPoints = CommonFunc.CreateROI.createEllipse(s.CenterX, s.CenterY, s.Width / 2, s.Height / 2, s.Angle, PointsNumber4MaskRegion);
                    break;
                case SetRingRoi r:
                    roiPoints = CommonFunc.CreateROI.createCircle(r.CenterX, r.CenterY, okPoints ? r.OuterRadius : r.InnerRadius, PointsNumber4MaskRegion);
                    break;
                case SetSectorRoi sector:
                    roiPoints = CommonFunc.CreateROI.createSector(sector.CenterX, sector.CenterY, sector.InnerRadius, sector.OuterRadius, sector.StartAngle, sector.EndAngle, PointsNumber4MaskRegion);
                    break;
                case SetPolygonRoi polygonRegion:
                    roiPoints = polygonRegion.Points.Select(p => new Point((int)p.X, (int)p.Y)).ToArray();
                    break;
            }
            return roiPoints;
        }


        /// <summary>
        /// Collects outlines only from tools in Mask mode, using their AutoRoiData with okPoints
        /// false, so a ring contributes its inner circle. Other tools are skipped, and a null list
        /// throws when enumerated.
        /// </summary>
        public static Point[][] GetNgRoiPoints(List<CanvasToolInfo> canvasTools)
        {
            var result = new List<Point[]>();
            foreach (var item in canvasTools)
            {
                if (item.RoiMode == CanvasToolMode.Mask)
                {

                    result.Add(GetRoiPoints(item.AutoRoiData, okPoints: false));
                }
            }
            return result.ToArray();
        }



        /// <summary>
        /// Returns two slots: slot 0 holds the outer outline, and slot 1 is filled only for a ring,
        /// with its inner circle. For every other shape slot 1 stays null, and for an unmatched
        /// kind both slots are null.
        /// </summary>
        public static Point[][] GetROIPoints(IRoiData roiData)
        {
            var roiPoints = new Point[2][];
            switch (roiData)
            {
                case SetRectRoi rect:
                    roiPoints[0] = CommonFunc.CreateROI.createRect(rect.CenterX, rect.CenterY, rect.Width, rect.Height, rect.Angle);
                    break;
                case SetCircleRoi circleRegion:
                    roiPoints[0] = CommonFunc.CreateROI.createCircle(circleRegion.CenterX, circleRegion.CenterY, circleRegion.Radius, PointsNumber4MaskRegion);
                    break;
                case SetEllipseRoi s:
                    roiPoints[0] = CommonFunc.CreateROI.createEllipse(s.CenterX, s.CenterY, s.Width / 2, s.Height / 2, s.Angle, PointsNumber4MaskRegion);
                    break;
                case SetRingRoi r:
                    roiPoints[0] = CommonFunc.CreateROI.createCircle(r.CenterX, r.CenterY, r.OuterRadius, PointsNumber4MaskRegion);
                    roiPoints[1] = CommonFunc.CreateROI.createCircle(r.CenterX, r.CenterY, r.InnerRadius, PointsNumber4MaskRegion);
                    break;
                case SetSectorRoi sector:

                    roiPoints[0] = CommonFunc.CreateROI.createSector(sector.CenterX, sector.CenterY, sector.InnerRadius, sector.OuterRadius, sector.StartAngle, sector.EndAngle, PointsNumber4MaskRegion);
                    break;
                case SetPolygonRoi polygonRegion:
                    roiPoints[0] = polygonRegion.Points.Select(p => new Point((int)p.X, (int)p.Y)).ToArray();
                    break;
            }
            return roiPoints;
        }
        /// <summary>
        /// Converts an ROI to its render shape. A grasp circle is drawn at its outer radius, and an
        /// ellipse receives its full width and height here, unlike GetRoiPoints, which halves them.
        /// Sectors and rings pass both their size and both radii. Cases are tested in order so the
        /// first matching type wins, and any unmatched kind returns null.
        /// </summary>
        public static IOutputRoiData GetOutputRoiData(IRoiData searchRoi)
        {
            IOutputRoiData outputRoi = null;

            switch (searchRoi)
            {
                case GraspRectRoi rect:
                    outputRoi = new RenderRectangle(new PointF(rect.CenterX, rect.CenterY), rect.Width, rect.Height, rect.Angle);
                    break;
                case GraspCircleRoi circleRegion:
                    outputRoi = new RenderCircle(new PointF(circleRegion.CenterX, circleRegion.CenterY), circleRegion.OuterRadius);
                    break;
                case SetCircleRoi circleRegion:
                    outputRoi = new RenderCircle(new PointF(circleRegion.CenterX, circleRegion.CenterY), circleRegion.Radius);
                    break;
                case SetEllipseRoi s:
                    outputRoi = new RenderEllipse(s.CenterX, s.CenterY, s.Width, s.Height, s.Angle);
                    break;
                case SetRectRoi rect:
                    outputRoi = new RenderRectangle(new PointF(rect.CenterX, rect.CenterY), rect.Width, rect.Height, rect.Angle);
                    break;
                case SetSectorRoi sector:
                    outputRoi = new RenderSector(new PointF(sector.CenterX, sector.CenterY), sector.Width, sector.Height, sector.StartAngle, sector.EndAngle, sector.OuterRadius, sector.InnerRadius);
                    break;
                case SetRingRoi ring:
                    outputRoi = new RenderRing(new PointF(ring.CenterX, ring.CenterY), ring.Width, ring.Height, ring.OuterRadius, ring.InnerRadius);
                    break;
                case SetPolygonRoi polygonRegion:
                    outputRoi = new RenderPolygon(polygonRegion.Points);
                    break;
            }
            return outputRoi;
        }
    }
}
