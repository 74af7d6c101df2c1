/*
 * Describes an ellipse whose two radii are not stored separately but read and write the base Width
 * and Height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;

namespace SysaLix.EVSCore.GraspRoi
{
    [JsonSerializeFlag("fdadbf53-f47c-42ff-9154-3d7c356cd512")]
    public class SetEllipseRoi : RoiData
    {
        public SetEllipseRoi()
        {

            Location = new PointF(200, 200);
            Width = 200;
            Height = 100;
            Angle = 0;
            DisplayName = "椭圆";
        }

        /// <summary>
        /// Half of Width, so the default Width of 200 reads as 100, and setting 60 stores a Width
        /// of 120.
        /// </summary>
        public float Radius1
        {
            get {return Width/2; }
            set { Width = value * 2; }
        }

        /// <summary>
        /// Half of Height in the same way, so the default Height of 100 reads as 50.
        /// </summary>
        public float Radius2
        {

            get { return Height / 2; }
            set { Height = value * 2; }
        }

    }
}
