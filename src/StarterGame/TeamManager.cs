using System;
using System.Collections.Generic;

namespace StarterGame
{
    /// <summary>
    /// Holds a game type's teams. Teams are named by their place in the list: "Team0", "Team1"...
    /// </summary>
    public class TeamManager
    {
        /// <summary>
        /// Adds a new empty team named after its index and returns it.
        /// </summary>
        public Team AddTeam()
        {
            Team team = new Team("Team" + _teams.Count);
            _teams.Add(team);
            return team;
        }

        /// <summary>
        /// With reset, all teams are replaced by count fresh ones. Without it, the existing teams
        /// are kept and teams are added or removed at the end until there are count.
        /// </summary>
        public void SetTeamCount(int count, bool reset)
        {
            if (reset)
            {
                _teams.Clear();
            }

            while (_teams.Count > count && _teams.Count > 0)
            {
                _teams.RemoveAt(_teams.Count - 1);
            }

            while (_teams.Count < count)
            {
                AddTeam();
            }
        }

        /// <summary>
        /// The team with the fewest players; on a tie the first one. Null when there are no teams.
        /// </summary>
        public Team GetSmallestTeam()
        {
            Team smallest = null;
            foreach (Team team in _teams)
            {
                if (smallest == null || team.PlayerCount < smallest.PlayerCount)
                {
                    smallest = team;
                }
            }

            return smallest;
        }

        private List<Team> _teams = new List<Team>();
    }
}
