/*
 * Serializable save record for the game tutorial manager's list of completed tutorial IDs.
 */
using System;
using System.Collections.Generic;

namespace Traveling.Managers.Tutorials
{
    [Serializable]
    public class GameTutorialSaveDTO
    {
        public List<int> CompletedTutorials;

        public GameTutorialSaveDTO() { }
    }
}
