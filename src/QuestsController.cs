/*
 * Sends quest reward claims. When the server accepts one, that quest is removed from the shared
 * QuestsModel so its observers redraw.
 */
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Net;

namespace AstroLords.Quests
{
    public class QuestsController
    {
        private static QuestsController _instance;

        public static QuestsController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QuestsController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// On success the quest leaves the active quests; a refusal is shown to the player.
        /// </summary>
        public void SendClaimRewardRequest(int questId)
        {
            CommandData data = new CommandData(ServerCommand.ClaimReward);
            data.SetInt("questId", questId);
            NetworkCommandsProcessor.Instance.Send(data, (response, request) =>
            {
                if (!NetworkCommandsProcessor.ShowErrorIfExists(response))
                {
                    // The quest id is captured from the request, not read from the reply.
                    // RemoveQuest also notifies the model's observers.
                    QuestsModel.Instance.RemoveQuest(questId);
                }
            });
        }
    }
}
