/*
 * A 2D image coordinate system stored as an origin plus unit axis vectors, with the rotation angle
 * and handedness derived from them and kept in step by the property setters. Building from three
 * points normalizes both axes, and Angle and RightHanded then drive conversions between image
 * pixels and system coordinates scaled by a length per pixel.
 */
using CommonFunc;
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 向量坐标系
    /// </summary>
    public class CoordinateSystemInfo
    {
        /// <summary>
        /// These defaults give an axis-aligned system at (0,0); since the fields bypass the
        /// setters, Angle and RightHanded stay 0 and false until a setter runs.
        /// </summary>
        private PointF _origin = PointF.Empty;
        private PointF _xAxisVector = new PointF(1, 0);
        private PointF _yAxisVector = new PointF(0, 1);

        /// <summary>
        /// 单位长度（像素）
        /// </summary>
        public int AxisLength { get; set; } = 400;

        public CoordinateSystemInfo() { }

        public CoordinateSystemInfo(PointF originPoint, PointF pointOnXAxis, PointF pointOnYAxis)
        {
            SetCoordinateSystem(originPoint, pointOnXAxis, pointOnYAxis);
        }

        public CoordinateSystemInfo(PointF originPoint, PointF pointOnXAxis, PointF pointOnYAxis, int length)
        {
            SetCoordinateSystem(originPoint, pointOnXAxis, pointOnYAxis);

            AxisLength = length;
        }

        /// <summary>
        /// Example: origin (100,100), X point (200,100) and Y point (100,50) give distances 100 and
        /// 50 and vectors (1,0) and (0,-1); a point equal to the origin gives zero distance and NaN
        /// components.
        /// </summary>
        private void SetCoordinateSystem(PointF originPoint, PointF pointOnXAxis, PointF pointOnYAxis)
        {
            // Origin is set first, so the last setter call recomputes the derived values with both
            // new vectors in place.
            Origin = originPoint;

            double distXAxis = CommonFunc.Geometry.getDistance(new float[] { originPoint.X, originPoint.Y }, new float[] { pointOnXAxis.X, pointOnXAxis.Y });
            double distYAxis = CommonFunc.Geometry.getDistance(new float[] { originPoint.X, originPoint.Y }, new float[] { pointOnYAxis.X, pointOnYAxis.Y });
            XAxisVector = new PointF((float)((pointOnXAxis.X - Origin.X) / distXAxis), (float)((pointOnXAxis.Y - Origin.Y) / distXAxis));     //单位化向量
            YAxisVector = new PointF((float)((pointOnYAxis.X - Origin.X) / distYAxis), (float)((pointOnYAxis.Y - Origin.Y) / distYAxis));     //单位化向量
        }

        /// <summary>
        /// 原点
        /// </summary>
        public PointF Origin
        {
            get => _origin;
            // Every setter recomputes Angle and RightHanded, JSON deserialization included, which
            // is why those two are not serialized.
            set
            {
                _origin = value;
                CalculateParams();
            }
        }

        /// <summary>
        /// X轴方向的单位向量
        /// </summary>
        public PointF XAxisVector
        {
            get => _xAxisVector;
            set
            {
                _xAxisVector = value;
                CalculateParams();
            }
        }

        /// <summary>
        /// Y轴方向的单位向量
        /// </summary>
        public PointF YAxisVector
        {
            get => _yAxisVector;
            set
            {
                _yAxisVector = value;
                CalculateParams();
            }
        }

        private void CalculateParams()
        {
            // Handedness is decided by the sign of CommonFunc's cross product of the two axis
            // vectors taken about (0,0).
            RightHanded = CommonFunc.Geometry.CrossProduct(new float[2], new float[2] { XAxisVector.X, XAxisVector.Y }, new float[2] { YAxisVector.X, YAxisVector.Y }) < 0;

            // Degrees from atan2 of the X axis, e.g. (1,0) gives 0 and (0,-1) gives -90.
            Angle = (float)(Math.Atan2(XAxisVector.Y, XAxisVector.X) * 180 / Math.PI); //垂直是负的，顺时针变化
        }

        /// <summary>
        /// X轴点
        /// </summary>
        [JsonIgnore]
        public PointF XAxisPoint => new PointF(Origin.X + AxisLength * XAxisVector.X, Origin.Y + AxisLength * XAxisVector.Y);

        /// <summary>
        /// Y轴点
        /// </summary>
        [JsonIgnore]
        public PointF YAxisPoint => new PointF(Origin.X + AxisLength * YAxisVector.X, Origin.Y + AxisLength * YAxisVector.Y);

        /// <summary>
        /// 角度（顺时针为正，逆时针为负）
        /// </summary>
        [JsonIgnore]
        public float Angle { get; private set; }

        /// <summary>
        /// 是否为右手坐标系
        /// </summary>
        [JsonIgnore]
        public bool RightHanded { get; private set; }

        /// <summary>
        /// 从坐标系中获取对应视图中的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public PointF GetPointFromCoodinateSystem2Image(PointF point, float lengthPerPixel)
        {
            // Converts system units to pixels, so lengthPerPixel must be nonzero; the Y flip for
            // right-handed systems comes before rotation by Angle and the shift by Origin.
            float x = point.X / lengthPerPixel;
            float y = point.Y / lengthPerPixel * (RightHanded ? -1 : 1);

            CommonFunc.Geometry.rotateVector2D(ref x, ref y, Angle);

            return new PointF(x + Origin.X, y + Origin.Y);
        }

        /// <summary>
        /// 从图像获取在坐标系中的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public PointF GetPointFromImage2CoodinateSystem(PointF point, float lengthPerPixel)
        {
            // Shifts to the origin first, then scales to system units, flips Y when right-handed
            // and rotates by Angle.
            float x = (point.X - Origin.X) * lengthPerPixel;
            float y = (point.Y - Origin.Y) * lengthPerPixel * (RightHanded ? -1 : 1);

            CommonFunc.Geometry.rotateVector2D(ref x, ref y, Angle);

            return new PointF(x, y);
        }
    }
}
