/*
 * Holds one quest as read from a server bag.
 */
using System;
using Astrolords.Datatypes;

namespace AstroLords.Quests
{
    public enum QuestStatus
    {
        Active,
        Completed
    }

    public class QuestModel
    {
        public QuestModel(CommandData data)
        {
            Id = data.GetInt("id");
            Name = data.GetString("name");
            // The status must be exactly Active or Completed, since Enum.Parse matches names
            // case-sensitively. A missing status gives empty text and throws.
            Status = (QuestStatus)Enum.Parse(typeof(QuestStatus), data.GetString("status"));
            // Unlike GetData, the cast leaves DataCells null when the cell bag is missing, which
            // is why GetIntCellData checks for it.
            DataCells = data["dataCells"] as CommandData;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public QuestStatus Status { get; private set; }

        public CommandData DataCells { get; private set; }

        /// <summary>
        /// 0 when the quest has no such cell.
        /// </summary>
        public int GetIntCellData(string key)
        {
            return DataCells != null ? DataCells.GetInt(key) : 0;
        }
    }
}
