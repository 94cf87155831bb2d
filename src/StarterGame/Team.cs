using System;

namespace StarterGame
{
    /// <summary>
    /// A side in a match. Its spawn set is its name, so the level's spawn points for a team use
    /// the set name "Team0", "Team1" and so on.
    /// </summary>
    public class Team
    {
        public Team(string teamName)
        {
            _teamName = teamName;
        }

        public string TeamName
        {
            get { return _teamName; }
        }

        /// <summary>
        /// Grows with the scores of the team's players (see TeamClientComponent.Score).
        /// </summary>
        public int Score
        {
            get { return _score; }
            set { _score = value; }
        }

        public string SpawnSet
        {
            get { return _teamName; }
        }

        /// <summary>
        /// Players currently assigned to this team; kept by TeamClientComponent.Team.
        /// </summary>
        public int PlayerCount
        {
            get { return _playerCount; }
            internal set { _playerCount = value; }
        }

        private string _teamName;
        private int _score = 0;
        private int _playerCount = 0;
    }
}
