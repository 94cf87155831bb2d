using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.T3D;

namespace StarterGame
{
    /// <summary>
    /// A team's flag stand. Taking the flag (as CTFGameType allows an enemy to) puts it in the
    /// carrier's CTFFlag slot, remembered as coming from here, and the stand is empty until the
    /// flag comes home (a capture or a return).
    /// </summary>
    [TorqueXmlSchemaType]
    public class FlagStand : GameTypeInventoryCollectibleComponent
    {
        public FlagStand()
        {
            ItemName = "CTFFlag";
        }

        /// <summary>
        /// The owning team, "Team0", "Team1"...
        /// </summary>
        public string TeamName
        {
            get { return _teamName; }
            set { _teamName = value; }
        }

        public bool FlagIsHome
        {
            get { return _flagIsHome; }
            set { _flagIsHome = value; }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FlagStand copy = (FlagStand)obj;
            copy.TeamName = TeamName;
            copy.FlagIsHome = FlagIsHome;
        }

        protected override bool _Collect(TorqueObject collector, BaseInventoryComponent inventory)
        {
            if (!_flagIsHome || !base._Collect(collector, inventory))
            {
                return false;
            }

            _flagIsHome = false;
            FlagItemSLot.TakeFlag(collector, inventory, this);
            return true;
        }

        private string _teamName = null;
        private bool _flagIsHome = true;
    }
}
