/*
 * Serves a fixed script of dialog lines and the characters who speak them, queried by movie,
 * character and line id. Lines are walked by taking the first line of a movie and then following
 * ids one at a time, which works because the ids here run from 1 to 7 without gaps.
 */
using JsonRPC.Shared.Models.Dialog;
using System.Collections.Generic;
using System.Linq;

namespace JsonRPC.Shared.Static
{
    public class MovieDialogs
    {
        public static readonly IEnumerable<Line> Lines = new List<Line>()
        {
            new Line() { Id = 1, MovieId = 1, CharacterId = 1, Text = "Earthman, you must realize that the planet you lived on was commissioned, paid for and run by mice."},
            new Line() { Id = 2, MovieId = 1, CharacterId = 2, Text = "When you say mice, do you mean the little furry white creatures with whiskers, ears, cheese?"},
            new Line() { Id = 3, MovieId = 1, CharacterId = 1, Text = "Yeah, but they're protrusions into our dimension of hyper-intelligent beings. I don't know this cheese of which you speak, but they were there on Earth as mice experimenting on you."},
            new Line() { Id = 4, MovieId = 1, CharacterId = 2, Text = "I see where you've become confused now. You see, *we* were experimenting on *them*."},
            new Line() { Id = 5, MovieId = 1, CharacterId = 1, Text = "Ah, no, well, yeah, no. That's what they wanted you to think, but you were actually elements in their computer program."},
            new Line() { Id = 6, MovieId = 1, CharacterId = 2, Text = "Actually, this explains a lot. All my life I've had this strange feeling there's something big and sinister going on in the world."},
            new Line() { Id = 7, MovieId = 1, CharacterId = 1, Text = "No, that's normal paranoia. Everyone in the universe gets that."},
        };

        public static readonly IEnumerable<Character> Characters = new List<Character>()
        {
            new Character() { Id = 1, MovieId = 1, Name = "Slartibartfast" },
            new Character() { Id = 2, MovieId = 1, Name = "Arthur" }
        };

        public static IEnumerable<Line> GetDialog(int movieId, int? characterId = null)
        {
            return characterId > 0 ? 
                Lines.Where(l => l.MovieId == movieId && l.CharacterId == characterId) : 
                Lines.Where(l => l.MovieId == movieId);
        }
        public static Line GetNextDialogLine(Line previousLine) =>
            Lines.FirstOrDefault(l => l.Id == previousLine.Id + 1);

        public static Line GetFirstDialogLine(int movieId) => Lines.FirstOrDefault(l => l.MovieId == movieId);

        public static Character GetCharacter(int characterId) => Characters.FirstOrDefault(c => c.Id == characterId);

        /// <summary>
        /// Last() throws on an empty list; with the lines shown it returns 7.
        /// </summary>
        public static int GetLastLineId() => Lines.Last().Id;
    }
}
