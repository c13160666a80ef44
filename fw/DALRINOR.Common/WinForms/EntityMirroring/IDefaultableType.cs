namespace DALRINOR.Common.WinForms.EntityMirroring
{
    /// <summary>
    /// A model with user-defined default values: <see cref="Defaults"/> holds them for editing, and
    /// <see cref="ApplyDefaultsToModel"/> copies them into the model.
    /// </summary>
    public interface IDefaultableType
    {
        object Defaults { get; }

        void ApplyDefaultsToModel();
    }
}
