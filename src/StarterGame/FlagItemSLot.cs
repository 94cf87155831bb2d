using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;

namespace StarterGame
{
    /// <summary>
    /// The CTFFlag inventory slot. It remembers the stand the carried flag was taken from, and a
    /// flag dropped from it (DropAll) lies on the ground as a DroppedFlag of that stand.
    /// </summary>
    public class FlagItemSLot : T3DMountedEquippableItemSlot
    {
        /// <summary>
        /// The stand of the carried flag; null when no flag is carried.
        /// </summary>
        [TorqueCloneIgnore]
        public FlagStand FlagStand
        {
            get { return _flagStand; }
            set { _flagStand = value; }
        }

        /// <summary>
        /// Puts a flag of the given stand in the carrier's CTFFlag slot (already counted by the
        /// pickup) and shows the flag on the carrier's HUD.
        /// </summary>
        internal static void TakeFlag(TorqueObject carrier, BaseInventoryComponent inventory, FlagStand stand)
        {
            FlagItemSLot slot = inventory.XMLItem("CTFFlag") as FlagItemSLot;
            if (slot != null)
            {
                slot.FlagStand = stand;
            }

            TeamClientComponent teamClient = carrier.Components.FindComponent<TeamClientComponent>();
            FPSGameManager gameManager = Game.Instance.GameManager as FPSGameManager;
            if (teamClient != null && gameManager != null)
            {
                gameManager.UpdatePlayerHasFlag(teamClient.PlayerIndex, true);
            }
        }

        /// <summary>
        /// A cloned slot carries no flag.
        /// </summary>
        protected override void _OnCloned()
        {
            base._OnCloned();
            _flagStand = null;
        }

        /// <summary>
        /// The dropped flag takes over the stand; the slot carries none any more.
        /// </summary>
        protected override void _OnDropped(TorqueObject dropped)
        {
            base._OnDropped(dropped);

            DroppedFlag flag = dropped.Components.FindComponent<DroppedFlag>();
            if (flag != null)
            {
                flag.FlagStand = _flagStand;
                flag.Dropper = Container != null ? Container.Owner : null;
            }

            _flagStand = null;
        }

        private FlagStand _flagStand = null;
    }
}
