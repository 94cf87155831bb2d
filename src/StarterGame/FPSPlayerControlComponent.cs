using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T3D;
using GarageGames.Torque.MathUtil;

namespace StarterGame
{
    /// <summary>
    /// Walks the player's rigid body by stick 0 of the tick's move, relative to its facing, and
    /// handles the weapon calls of FPSPlayerInputComponent: firing, reloading and cycling the
    /// weapons of the inventory, whose rounds are counted in the Game's ammo fields, and dropping
    /// the carried flag.
    /// </summary>
    [TorqueXmlSchemaType]
    public class FPSPlayerControlComponent : T3DControlComponent, ISpawnable
    {
        /// <summary>
        /// Inventory slot names of the weapons, in the order CycleWeapons goes through them.
        /// </summary>
        private static readonly string[] _weaponSlotNames = { "GunShotGun", "GunRevolver", "GunRevolverDual", "GunMachineGun", "GunGrenade" };

        private const string _flagSlotName = "CTFFlag";

        /// <summary>
        /// Cleared when the player's health reaches 0; a dead player neither walks nor fires.
        /// </summary>
        public bool IsAlive
        {
            get { return _isAlive; }
            set { _isAlive = value; }
        }

        /// <summary>
        /// Cleared by a blast; the player then flies under gravity and lands back at the height it
        /// left the ground from.
        /// </summary>
        public bool IsOnGround
        {
            get { return _isOnGround; }
            set { _isOnGround = value; }
        }

        /// <summary>
        /// Velocity of the body over the (still) ground, in world space.
        /// </summary>
        public Vector3 RelativeVelocity
        {
            get { return _rigid != null ? _rigid.Velocity : Vector3.Zero; }
        }

        /// <summary>
        /// Speed at full stick, in units per second.
        /// </summary>
        public float MoveSpeed
        {
            get { return _moveSpeed; }
            set { _moveSpeed = value; }
        }

        /// <summary>
        /// Fires the weapon in hand once per trigger pull; the trigger must be let go (ResetShot)
        /// before the next shot. Each shot spends one round; with none left the HUD shows the
        /// reload button and nothing fires.
        /// </summary>
        public void UseWeapon()
        {
            Game game = Game.Instance;
            if (!_isAlive || game.triggerPrevious)
            {
                return;
            }

            T3DMountedEquippableItemSlot weapon = _GetEquippedWeapon();
            if (weapon == null)
            {
                return;
            }

            int rounds = _GetRounds(weapon.Name);
            if (rounds <= 0)
            {
                game.triggerPrevious = true;
                _ShowReload(true);
                return;
            }

            // A shot the weapon refuses (its rate of fire) is tried again while the trigger is held.
            if (!weapon.Use())
            {
                return;
            }

            game.triggerPrevious = true;
            game.useIter++;
            _SetRounds(weapon.Name, rounds - 1);
            _ShowReload(rounds - 1 <= 0);
        }

        /// <summary>
        /// The trigger was let go: the next pull fires again.
        /// </summary>
        public void ResetShot()
        {
            Game.Instance.triggerPrevious = false;
        }

        /// <summary>
        /// On a press, puts the next weapon the inventory holds in hand (after the one in hand, in
        /// _weaponSlotNames order, wrapping around).
        /// </summary>
        public void CycleWeapons(float val)
        {
            if (val < 0.001f || !_isAlive)
            {
                return;
            }

            BaseInventoryComponent inventory = _GetInventory();
            if (inventory == null)
            {
                return;
            }

            T3DMountedEquippableItemSlot current = _GetEquippedWeapon();
            int start = current != null ? Array.IndexOf(_weaponSlotNames, current.Name) : -1;

            for (int i = 1; i <= _weaponSlotNames.Length; i++)
            {
                string name = _weaponSlotNames[(start + i + _weaponSlotNames.Length) % _weaponSlotNames.Length];
                T3DMountedEquippableItemSlot slot = _GetWeaponSlot(inventory, name);
                if (slot == null || slot.Count <= 0)
                {
                    continue;
                }

                if (slot != current)
                {
                    if (current != null)
                    {
                        current.Unequip();
                    }
                    slot.Equip();
                }

                _ShowReload(_GetRounds(slot.Name) <= 0);
                return;
            }
        }

        /// <summary>
        /// On a press, refills the weapon in hand to its maximum and hides the reload button.
        /// </summary>
        public void ReloadWeapon(float val)
        {
            if (val < 0.001f || !_isAlive)
            {
                return;
            }

            T3DMountedEquippableItemSlot weapon = _GetEquippedWeapon();
            if (weapon == null)
            {
                return;
            }

            _SetRounds(weapon.Name, _GetMaxRounds(weapon.Name));
            _ShowReload(false);
        }

        /// <summary>
        /// On a press, drops the carried flag (see FlagItemSLot) and turns the HUD flag off.
        /// </summary>
        public void DropFlag(float val)
        {
            if (val < 0.001f)
            {
                return;
            }

            BaseInventoryComponent inventory = _GetInventory();
            if (inventory == null || !inventory.HasItemSlot(_flagSlotName) || inventory.Item(_flagSlotName).Count <= 0)
            {
                return;
            }

            inventory.Item(_flagSlotName).DropAll();

            TeamClientComponent teamClient = Owner.Components.FindComponent<TeamClientComponent>();
            FPSGameManager gameManager = Game.Instance.GameManager as FPSGameManager;
            if (teamClient != null && gameManager != null)
            {
                gameManager.UpdatePlayerHasFlag(teamClient.PlayerIndex, false);
            }
        }

        /// <summary>
        /// Back on its feet at the spawn point, holding the first weapon it has.
        /// </summary>
        public void Spawn()
        {
            _isAlive = true;
            _isOnGround = true;
            if (_rigid != null)
            {
                _rigid.Velocity = Vector3.Zero;
            }

            if (_GetEquippedWeapon() == null)
            {
                CycleWeapons(1.0f);
            }
        }

        public override void ProcessTick(Move move, float dt)
        {
            if (_rigid == null)
            {
                return;
            }

            Vector3 velocity = _rigid.Velocity;

            if (!_isOnGround)
            {
                // Airborne: no steering, only gravity, until back at the height it left from.
                velocity.Z -= _gravity * dt;
                if (velocity.Z <= 0.0f && SceneGroup.Position.Z + velocity.Z * dt <= _groundHeight)
                {
                    Vector3 position = SceneGroup.Position;
                    position.Z = _groundHeight;
                    SceneGroup.Position = position;
                    velocity = Vector3.Zero;
                    _isOnGround = true;
                }
                _rigid.Velocity = velocity;
                return;
            }

            _groundHeight = SceneGroup.Position.Z;
            velocity = Vector3.Zero;

            if (_isAlive && move != null && move.Sticks.Count > 0)
            {
                Vector2 stick = new Vector2(move.Sticks[0].X, move.Sticks[0].Y);
                // Two digital keys at once give a diagonal of length sqrt(2); keep it to full stick.
                if (stick.Length() > 1.0f)
                {
                    stick.Normalize();
                }

                // Row 1 of the transform is forward and row 0 is right.
                Matrix transform = SceneGroup.Transform;
                Vector3 forward = MatrixUtil.MatrixGetRow(1, ref transform);
                Vector3 right = MatrixUtil.MatrixGetRow(0, ref transform);
                velocity = (right * stick.X + forward * stick.Y) * _moveSpeed;
                velocity.Z = 0.0f;
            }

            _rigid.Velocity = velocity;
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FPSPlayerControlComponent copy = (FPSPlayerControlComponent)obj;
            copy.MoveSpeed = MoveSpeed;
        }

        protected override void _PostRegister()
        {
            base._PostRegister();

            _rigid = Owner.Components.FindComponent<T3DRigidComponent>();
        }

        private BaseInventoryComponent _GetInventory()
        {
            return Owner.Components.FindComponent<BaseInventoryComponent>();
        }

        private T3DMountedEquippableItemSlot _GetWeaponSlot(BaseInventoryComponent inventory, string name)
        {
            if (!inventory.HasItemSlot(name))
            {
                return null;
            }

            return inventory.Item(name) as T3DMountedEquippableItemSlot;
        }

        /// <summary>
        /// The weapon in hand, or null.
        /// </summary>
        private T3DMountedEquippableItemSlot _GetEquippedWeapon()
        {
            BaseInventoryComponent inventory = _GetInventory();
            if (inventory == null)
            {
                return null;
            }

            foreach (string name in _weaponSlotNames)
            {
                T3DMountedEquippableItemSlot slot = _GetWeaponSlot(inventory, name);
                if (slot != null && slot.IsEquipped)
                {
                    return slot;
                }
            }

            return null;
        }

        private void _ShowReload(bool visible)
        {
            if (Game.Instance.reload != null)
            {
                Game.Instance.reload.Visible = visible;
            }
        }

        private int _GetRounds(string weapon)
        {
            Game game = Game.Instance;
            switch (weapon)
            {
                case "GunShotGun": return game.shotgunAmount;
                case "GunRevolver": return game.revolverAmount;
                case "GunRevolverDual": return game.revolverDualAmount;
                case "GunMachineGun": return game.machinegunAmount;
                case "GunGrenade": return game.grenadeAmount;
            }
            return 0;
        }

        private int _GetMaxRounds(string weapon)
        {
            Game game = Game.Instance;
            switch (weapon)
            {
                case "GunShotGun": return game.shotgunMax;
                case "GunRevolver": return game.revolverMax;
                case "GunRevolverDual": return game.revolverDualMax;
                case "GunMachineGun": return game.machinegunMax;
                case "GunGrenade": return game.grenadeMax;
            }
            return 0;
        }

        private void _SetRounds(string weapon, int rounds)
        {
            Game game = Game.Instance;
            switch (weapon)
            {
                case "GunShotGun": game.shotgunAmount = rounds; break;
                case "GunRevolver": game.revolverAmount = rounds; break;
                case "GunRevolverDual": game.revolverDualAmount = rounds; break;
                case "GunMachineGun": game.machinegunAmount = rounds; break;
                case "GunGrenade": game.grenadeAmount = rounds; break;
            }
        }

        private T3DRigidComponent _rigid = null;
        private bool _isAlive = true;
        private bool _isOnGround = true;
        private float _groundHeight = 0.0f;
        private float _moveSpeed = 10.0f;
        private const float _gravity = 9.8f;
    }
}
