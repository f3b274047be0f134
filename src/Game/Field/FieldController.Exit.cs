using System;

namespace ValviNia.Game.Field
{
    public partial class FieldController
    {
        /// <summary>
        /// Leaving the room ends the game like a loss, then lets the exit go on.
        /// </summary>
        private void OnExitRoom(Action proceed)
        {
            _gameOver.Fire();
            proceed();
        }
    }
}
