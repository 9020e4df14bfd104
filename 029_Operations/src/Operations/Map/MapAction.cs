namespace Operations.Map
{
    /// <summary>
    /// An action to take on a list of maps
    /// </summary>
    public enum MapAction
    {
        /// <summary>
        /// No action. Being first, it has value zero, so default(MapAction) and any unassigned
        /// field mean no action. Reordering the members would change that and every stored number.
        /// </summary>
        None,

        /// <summary>
        /// Install internally
        /// </summary>
        InstallInternal,

        /// <summary>
        /// Install on removeable
        /// </summary>
        InstallRemovable,

        /// <summary>
        /// Update on internal device
        /// </summary>
        UpdateInternal,

        /// <summary>
        /// Update installed on removeable storage
        /// </summary>
        UpdateRemovable,

        /// <summary>
        /// Remove from device
        /// </summary>
        UninstallInternal,

        /// <summary>
        /// Remove from removable storage
        /// </summary>
        UninstallRemovable,

        /// <summary>
        /// Convert installation from removeable to in device, and update
        /// </summary>
        MoveToInternal,

        /// <summary>
        /// Convert to removeable storage and updated
        /// </summary>
        MoveToRemovable
    }
}
