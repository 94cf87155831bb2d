using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace StarterGame
{
    /// <summary>
    /// Hit points of a player or a wolf. Damage goes through the game type's rules; a player's
    /// health is shown on its HUD bar, and a player at 0 dies.
    /// </summary>
    [TorqueXmlSchemaType]
    public class HealthComponent : TorqueComponent
    {
        /// <summary>
        /// Set as is, without rules, HUD or death; AdjustHealth is the game's way to change it.
        /// </summary>
        public float Health
        {
            get { return _health; }
            set { _health = value; }
        }

        /// <summary>
        /// Not copied: the owner's own components set it when registered (see AIComponent).
        /// </summary>
        [TorqueCloneIgnore]
        public HealthLoweredDelegate HealthLowered
        {
            get { return _healthLowered; }
            set { _healthLowered = value; }
        }

        /// <summary>
        /// A positive amount heals. A negative amount is damage from source: the
        /// game type may refuse it, health does not go below 0, and HealthLowered is told; unless
        /// it returns false, the HUD bar of a player is updated and a player at 0 dies.
        /// </summary>
        public void AdjustHealth(float amount, TorqueObject source)
        {
            float oldHealth = _health;

            if (amount >= 0.0f)
            {
                _health = oldHealth + amount;
                _UpdateHUD();
                return;
            }

            GameType gameType = _GetGameType();
            if (gameType != null && !gameType.ShouldAllowDamage(source, Owner))
            {
                return;
            }

            _health = Math.Max(0.0f, oldHealth + amount);
            if (_health >= oldHealth)
            {
                // Already at 0: nothing was lowered.
                return;
            }

            if (_healthLowered != null && !_healthLowered(oldHealth, _health, source))
            {
                return;
            }

            _UpdateHUD();

            if (_health <= 0.0f)
            {
                FPSPlayerControlComponent player = Owner.Components.FindComponent<FPSPlayerControlComponent>();
                if (player != null && player.IsAlive)
                {
                    player.IsAlive = false;
                    if (gameType != null)
                    {
                        gameType.PlayerDied(Owner, source);
                    }
                }
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            HealthComponent copy = (HealthComponent)obj;
            copy.Health = Health;
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            owner.RegisterCachedInterface("healthComponent", string.Empty, this, new TorqueInterfaceWrap<HealthComponent>());
        }

        /// <summary>
        /// Only owners on a team (players) have a HUD bar.
        /// </summary>
        private void _UpdateHUD()
        {
            TeamClientComponent teamClient = Owner.Components.FindComponent<TeamClientComponent>();
            FPSGameManager gameManager = Game.Instance.GameManager as FPSGameManager;
            if (teamClient != null && gameManager != null)
            {
                gameManager.UpdatePlayerHealth(teamClient.PlayerIndex, _health);
            }
        }

        private GameType _GetGameType()
        {
            if (Game.Instance == null || Game.Instance.GameManager == null)
            {
                return null;
            }

            return Game.Instance.GameManager.GameType;
        }

        private float _health = 100.0f;
        private HealthLoweredDelegate _healthLowered = null;
    }
}
