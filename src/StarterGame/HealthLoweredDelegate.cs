using GarageGames.Torque.Core;

namespace StarterGame
{
    /// <summary>
    /// Called by HealthComponent after its health went down. Returning false means the owner has
    /// handled the hit itself, and HealthComponent does nothing further with it.
    /// </summary>
    public delegate bool HealthLoweredDelegate(float oldHealth, float newHealth, TorqueObject damageSource);
}
