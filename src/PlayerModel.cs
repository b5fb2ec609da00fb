/*
 * Keeps the logged-in player's name and a count per entity type, which SyncCommand overwrites from
 * the server. CurrPlayer is static, so every screen reads the same player.
 */
using System.Collections.Generic;

namespace AstroLords.Player
{
    public enum EntityType
    {
        Tritium,
        Deuterium
    }

    public class PlayerModel
    {
        private readonly Dictionary<EntityType, int> _entities = new Dictionary<EntityType, int>();

        public PlayerModel(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The logged-in player, set by the login.
        /// </summary>
        public static PlayerModel CurrPlayer { get; set; }

        public static string CurrPlayerName
        {
            // Gives empty text, not null, while no player is set.
            get { return CurrPlayer != null ? CurrPlayer.Name : string.Empty; }
        }

        public string Name { get; private set; }

        public int EntitiesCount(EntityType type)
        {
            int count;
            // A type never set reads as 0.
            _entities.TryGetValue(type, out count);
            return count;
        }

        public void SetEntitiesCount(EntityType type, int count)
        {
            _entities[type] = count;
        }

        public void AddToEntitiesCount(EntityType type, int amount)
        {
            SetEntitiesCount(type, EntitiesCount(type) + amount);
        }

        public void SubtractFromEntitiesCount(EntityType type, int amount)
        {
            // Counts are not clamped: subtracting 5 from 3 leaves -2.
            SetEntitiesCount(type, EntitiesCount(type) - amount);
        }
    }
}
