using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;

namespace StarterGame
{
    /// <summary>
    /// Puts its owner on a team. The team is also offered as the "team" interface
    /// (a ValueInPlaceInterface of Team), which turrets read to tell friend from foe.
    /// </summary>
    public class TeamClientComponent : TorqueComponent
    {
        /// <summary>
        /// Setting a team moves the owner from the old team's player count to the new one's.
        /// </summary>
        [TorqueCloneIgnore]
        public Team Team
        {
            get { return _team; }
            set
            {
                if (_team == value)
                {
                    return;
                }

                if (_team != null)
                {
                    _team.PlayerCount--;
                }

                _team = value;

                if (_team != null)
                {
                    _team.PlayerCount++;
                }

                _teamInterface.Value = _team;
            }
        }

        public int PlayerIndex
        {
            get { return _playerIndex; }
            set { _playerIndex = value; }
        }

        /// <summary>
        /// True for a local player; only humans get a scene view and kill credit.
        /// </summary>
        public bool IsHuman
        {
            get { return _isHuman; }
            set { _isHuman = value; }
        }

        /// <summary>
        /// The player's points. A change is added to the team's score as well.
        /// </summary>
        [TorqueCloneIgnore]
        public int Score
        {
            get { return _score; }
            set
            {
                if (_team != null)
                {
                    _team.Score += value - _score;
                }

                _score = value;
            }
        }

        /// <summary>
        /// Team and score are not copied: a copy joins a team when the game type gives it one.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            TeamClientComponent copy = (TeamClientComponent)obj;
            copy.PlayerIndex = PlayerIndex;
            copy.IsHuman = IsHuman;
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);

            owner.RegisterCachedInterface("team", string.Empty, this, _teamInterface);
        }

        private Team _team = null;
        private ValueInPlaceInterface<Team> _teamInterface = new ValueInPlaceInterface<Team>();
        private int _playerIndex = 0;
        private bool _isHuman = true;
        private int _score = 0;
    }
}
