/*
 * Holds the active quests as a single observable instance. SetQuests replaces them from the
 * server's list, RemoveQuest drops a claimed one, and each change notifies observers once.
 */
using System.Collections;
using System.Collections.Generic;
using Astrolords.Datatypes;
using AstroLords.Observers;

namespace AstroLords.Quests
{
    public class QuestsModel : Observable
    {
        private static QuestsModel _instance;

        private QuestsModel()
        {
            ActiveQuests = new List<QuestModel>();
        }

        public static QuestsModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QuestsModel();
                }
                return _instance;
            }
        }

        public List<QuestModel> ActiveQuests { get; private set; }

        public void SetQuests(ArrayList quests)
        {
            // A new list replaces the old one, so a caller that kept the previous ActiveQuests
            // sees no change. Every element must be a bag.
            ActiveQuests = new List<QuestModel>();
            foreach (CommandData quest in quests)
            {
                ActiveQuests.Add(new QuestModel(quest));
            }
            NotifyObservers();
        }

        public void RemoveQuest(int questId)
        {
            ActiveQuests.RemoveAll(quest => quest.Id == questId);
            NotifyObservers();
        }
    }
}
