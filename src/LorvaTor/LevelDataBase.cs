/*
 * Stores a level's name and score values. The name comes from a string or a numeric id.
 */
namespace LorvaTor
{
    public class LevelDataBase
    {
        public string Name;
        public int Score;
        public int HighScore;

        public LevelDataBase(string i_Name)
        {
            Name = i_Name;
        }

        public LevelDataBase(int i_LevelId)
        {
            // The numeric id is stored in text form, as the name.
            Name = i_LevelId.ToString();
        }

        /// <summary>
        /// Overwrites the name, whichever constructor set it.
        /// </summary>
        public void SetLevelId(int i_LevelId)
        {
            Name = i_LevelId.ToString();
        }
    }
}
