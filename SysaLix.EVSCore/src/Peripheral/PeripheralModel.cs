/*
 * Identifies a peripheral type by brand and model number, with a derived Id string that serves as
 * the lookup key and round-trips through the id constructor; equality and hashing both go through
 * Id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 外设型号信息抽象实现
    /// </summary>
    [SysaLix.PluginCore.Json.JsonSerializeFlag("8feceadf-66a7-4ef4-989e-43db4387af0b")]
    public class PeripheralModel : IPeripheralModel, IEqualityComparer<IPeripheralModel>
    {
        /// <summary>
        /// 控制器唯一标识
        /// </summary>
        [JsonIgnore]
        public string Id
        {
            get
            {
                // Both blank gives the empty string; otherwise the form is "Brand - ModelNumber",
                // so brand X and model 100 give "X - 100", and a blank brand gives " - 100".
                if (string.IsNullOrWhiteSpace(Brand) && string.IsNullOrWhiteSpace(ModelNumber))
                    return string.Empty;
                return $"{Brand} - {ModelNumber}";
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PeripheralModel() : this("", "")
        {

        }

        /// <summary>
        /// 拷贝构造
        /// </summary>
        public PeripheralModel(IPeripheralModel model)
            : this(model.Brand, model.ModelNumber)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary> 
        /// <param name="brand">品牌</param>
        /// <param name="model">型号</param>
        public PeripheralModel(string brand, string model)
        {
            Brand = brand;
            ModelNumber = model;
        }

        /// <summary>
        /// 构造函数
        /// </summary> 
        /// <param name="id">id</param>
        public PeripheralModel(string id)
        {
            // A blank id leaves both properties at their "" initializers.
            if (!string.IsNullOrWhiteSpace(id))
            {
                // Splits at the first " - ": in "X - 100" it sits at index 1, giving Brand "X" and
                // ModelNumber "100"; at index 0 or when absent, the whole id goes into Brand.
                var spindex = id.IndexOf(" - ");
                if (spindex > 0)
                {
                    Brand = id.Substring(0, spindex);
                    ModelNumber = id.Substring(spindex + 3);
                }
                else
                {
                    Brand = id;
                }
            }
        }

        public string Brand { get; set; } = "";

        public string ModelNumber { get; set; } = "";


        public bool Equals(IPeripheralModel x, IPeripheralModel y)
        {
            // A null on either side counts as unequal, even when both are null.
            if (x == null || y == null)
            {
                return false;
            }
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(IPeripheralModel obj)
        {
            return obj?.Id?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Id;
        }
    }
}
