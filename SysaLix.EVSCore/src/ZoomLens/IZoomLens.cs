/*
 * Declares a zoom lens device with its own init and uninit, a position range, a last-error string,
 * homing, absolute moves, and stepping in either direction with a coarse flag.
 */
using SysaLix.EVSCore.Peripheral;
using System;

namespace SysaLix.EVSCore.ZoomLens
{
    public interface IZoomLens: IPeripheral, IDisposable
    {
        string LastError { get; }

        bool Init();

        bool Uninit();

        int MinLength { get; }

        int MaxLength { get; }

        int IsMoving();

        int GetPosition();

        /// <summary>
        /// Each movement call takes an asyncMode flag that defaults to false, and each also has an
        /// Async-named counterpart without the flag.
        /// </summary>
        bool GoHome(bool asyncMode = false);

        bool GoHomeAsync();

        bool GoTo(int value, bool asyncMode = false);

        bool GoToAsync(int value);

        bool AdjustPositive(bool coarseTurning, bool asyncMode = false);

        bool AdjustPositiveAsync(bool coarseTurning);

        bool AdjustNegative(bool coarseTurning, bool asyncMode = false);

        bool AdjustNegativeAsync(bool coarseTurning);

        bool Adjust(bool positive, bool coarseTuning, bool asyncMode = false);

        bool AdjustAsync(bool positive, bool coarseTuning);

        void Config(ZoomLensSetting setting);
    }
}
