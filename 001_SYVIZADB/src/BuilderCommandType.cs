using System;

namespace SYVIZA.DB
{
    /// <summary>
    /// Which command DAC.CreateCommand(dataAdapter, bcType) builds for an adapter's select.
    /// </summary>
    public enum BuilderCommandType
    {
        Add,
        Update,
        Delete
    }
}
