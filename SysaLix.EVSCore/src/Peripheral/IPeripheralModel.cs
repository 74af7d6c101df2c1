/*
 * Describes a device model by brand, model number and id, and doubles as an IEqualityComparer.
 */
using System;
using System.Collections.Generic;

namespace SysaLix.EVSCore.Peripheral
{
    public interface IPeripheralModel : IEqualityComparer<IPeripheralModel>
    {
        String Brand { get; }

        String ModelNumber { get; }

        String Id { get; }
    }
}
