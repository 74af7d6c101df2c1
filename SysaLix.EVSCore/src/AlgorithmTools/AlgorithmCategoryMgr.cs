/*
 * Describes algorithm tool categories and keeps one process-wide registry of them keyed by Code.
 * The registry is a lazily created singleton whose constructor loads the category list from the
 * JSON store in the Config folder, so the first read of Default does the file I/O. Add, Get and
 * GetCategories act only on the in-memory dictionary, and Save writes its values back under the
 * same file name. A category's icon is loaded from disk on demand from a path built from its Code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具类型
    /// </summary>
    public class AlgorithmCategory
    {
        /// <summary>
        /// Sequence defaults to 999 and Visible to true, the same defaults AlgorithmToolAttribute
        /// uses.
        /// </summary>
        public AlgorithmCategory(string code, string name, string description, string iconPath, int sequence = 999, bool visible = true)
        {
            Code = code;
            Name = name;
            Description = description;
            IconPath = iconPath;
            Visible = visible;
            Sequence = sequence;
        }

        /// <summary>
        /// 类型唯一编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 描述信息
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 图标路径
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Each read builds a new Image from BaseDirectory/Icons/AlogrithmToolCategory/{Code}.Png,
        /// or returns null when the file is missing or cannot be loaded; the caller owns the
        /// returned Image, and Image.FromFile keeps the file locked until it is disposed.
        /// </summary>
        public Image Icon
        {
            get
            {
                Image res = null;
                string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, IconsDir, AlogrithmToolCategoryDir, Code);
                // ImageFormat.Png.ToString() yields "Png", so Code "Count" maps to Count.Png.
                path += $".{ImageFormat.Png?.ToString() }";
                // Any load failure is swallowed, so a bad icon file gives null rather than an
                // exception.
                try
                {
                    if (File.Exists(path))
                    {
                        res = Image.FromFile(path);
                    }
                }
                catch
                {
                }

                return res;
            }
        }

        /// <summary>
        /// Folder names combined under the application base directory to locate category icons.
        /// </summary>
        public const string IconsDir = "Icons";
        public const string AlogrithmToolCategoryDir = "AlogrithmToolCategory";

        /// <summary>
        /// 有无判断
        /// </summary>
        public const string PRESENCE_DISCRIMINATION = "PresenceDiscrimination";
        /// <summary>
        /// 污点瑕疵
        /// </summary>
        public const string STAIN_FLAW = "StainFlaw";
        /// <summary>
        /// 位置角度
        /// </summary>
        public const string POSITION_ANGLE = "PositionAngle";
        /// <summary>
        /// 几何测量 距离
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_DISTANCE = "GeometricMeasurementDistance";
        /// <summary>
        /// 几何测量 宽度
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_WIDTH = "GeometricMeasurementWidth";
        /// <summary>
        /// 几何测量 直线角度
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_LINE_ANGLE = "GeometricMeasurementLineAngle";
        /// <summary>
        /// 几何测量 交叉中心
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_INTERSECTION_CENTER = "GeometricMeasurementIntersectionCenter";
        /// <summary>
        /// 几何测量 圆周
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_CIRCLE = "GeometricMeasurementCircle";
        /// <summary>
        /// 几何测量 点
        /// </summary>
        public const string GEOMETRIC_MEASUREMENT_POINT = "GeometricMeasurementPoint";
        /// <summary>
        /// 计数
        /// </summary>
        public const string COUNT = "Count";
        /// <summary>
        /// 识别
        /// </summary>
        public const string IDENTIFICATION = "Identification";
        /// <summary>
        /// 图像显示
        /// </summary>
        public const string DRAPHIC_DISPLAY = "DraphicDisplay";
        /// <summary>
        /// 数学运算
        /// </summary>
        public const string MATHEMATICAL_OPERATION = "MathematicalOperation";
        /// <summary>
        /// 位置矫正
        /// </summary>
        public const string POSITION_ADJUSTMENT = "PositionAdjustment";
        /// <summary>
        /// 坐标系
        /// </summary>
        public const string COORDINATE_SYSTEM = "CoordinateSystem";
        /// <summary>
        /// 其他
        /// </summary>
        public const string OTHERS = "Others";
        /// <summary>
        /// 3D测量
        /// </summary>
        public const string MEASUREMENT_3D = "Measurement3d";
    }

    /// <summary>
    /// 算法工具类型管理器
    /// </summary>
    public class AlgorithmCategoryMgr
    {
        /// <summary>
        /// Static JSON store rooted at the Config folder, created once for the type.
        /// </summary>
        private static readonly Storage.IStorage Storage = new Storage.JsonStorage(AlgorithmToolConstants.AlgorithmCategoryFolder);
        private readonly Dictionary<string, AlgorithmCategory> _dictionary = new Dictionary<string, AlgorithmCategory>();

        /// <summary>
        /// Private so Default is the only instance, and loading runs here exactly once.
        /// </summary>
        private AlgorithmCategoryMgr()
        {
            Load();
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the constructor, and so Load, at most
        /// once even when several threads read Default together.
        /// </summary>
        private static readonly Lazy<AlgorithmCategoryMgr> _lazyInstance = new Lazy<AlgorithmCategoryMgr>(
            () =>
            {
                return new AlgorithmCategoryMgr();
            }
            );

        public static AlgorithmCategoryMgr Default
        {
            get => _lazyInstance.Value;
        }

        private void Load()
        {
            // A null result from the store leaves the registry empty instead of failing.
            List<AlgorithmCategory> categories = Storage.Load<List<AlgorithmCategory>>(AlgorithmToolConstants.AlgorithmCategoryFileName) ?? new List<AlgorithmCategory>();

            // A repeated Code overwrites the earlier entry, e.g. two stored entries with Code
            // "Count" leave only the second.
            categories.ForEach(category => _dictionary[category.Code] = category);

        }

        private void Save()
        {
            // Snapshot of every registered category, written under the same file name Load reads.
            List<AlgorithmCategory> categories = _dictionary.Values.ToList();

            Storage.Save(AlgorithmToolConstants.AlgorithmCategoryFileName, categories);
        }

        /// <summary>
        /// Returns false and keeps the existing entry when the Code is already registered.
        /// </summary>
        public bool Add(AlgorithmCategory category)
        {
            if (_dictionary.ContainsKey(category.Code))
            {
                return false;
            }

            _dictionary[category.Code] = category;

            return true;
        }

        /// <summary>
        /// Returns null for an unknown code; a null code makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public AlgorithmCategory Get(string code)
        {
            _dictionary.TryGetValue(code, out AlgorithmCategory res);

            return res;
        }

        /// <summary>
        /// Returns a new array in dictionary order, not sorted by Sequence.
        /// </summary>
        public AlgorithmCategory[] GetCategories()
        {
            return _dictionary.Values.ToArray();
        }
    }
}
