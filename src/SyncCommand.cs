/*
 * Refreshes the current player's entity counts from the server and then calls back, so screens can
 * redraw after the sync.
 */
using System;
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Net;
using AstroLords.Player;

public static class SyncCommand
{
    /// <summary>
    /// Fetches the player's entity counts from the server and applies them to the current player.
    /// </summary>
    public static void SendUpdateUserStorage(Action onUpdated)
    {
        NetworkCommandsProcessor.Instance.Send(new CommandData(ServerCommand.GetStorage), (response, request) =>
        {
            // On an error, or with no player logged in, nothing changes and onUpdated is not
            // called.
            if (NetworkCommandsProcessor.ShowErrorIfExists(response) || PlayerModel.CurrPlayer == null)
            {
                return;
            }

            CommandData entities = response.GetData("entities");
            foreach (EntityType type in Enum.GetValues(typeof(EntityType)))
            {
                // Every entity type is set, and one missing from the reply becomes 0.
                PlayerModel.CurrPlayer.SetEntitiesCount(type, entities.GetInt(type.ToString()));
            }

            if (onUpdated != null)
            {
                onUpdated();
            }
        });
    }
}
