using System.Linq;
using Combat;
using Xunit;

namespace Game.Tests
{
    // Issue 15: the four tutorial checkpoints (60-63), each played from the start button to its last line through the
    // guide's overlay, as a new player follows the pointer.
    public class TutorialTests
    {
        static Item Cell(int x, int y) => MapController.Instance.GetItem(x, y);

        static string Tile(string s) => "BGCanvas/FightPanel/AllObject/Bottom/CollagePanel/" + (char.IsDigit(s[0]) ? "Collages/Collage(Clone)#" + s : s);

        // Plays guide steps: "n" the dialog's next button, "w" waits for a spot shown or the enemy turn, "x,y" a cell
        // and other names a HUD object under AllObject, clicked through the overlay; "a>b" drags a hand tile (by index)
        // or a CollagePanel object onto another.
        static void Guide(Play play, string steps)
        {
            foreach (var step in steps.Split(' '))
            {
                var drag = step.Split('>');
                play.Do(step == "n" ? "click OverlayCanvas/guideUI/Dialog/Next" : step == "w" ? "wait 3"
                    : drag.Length > 1 ? $"drag OverlayCanvas/guideUI {Tile(drag[0])} {Tile(drag[1])}"
                    : "click OverlayCanvas/guideUI " + (step.Contains(',') ? "Grid/" + step : "BGCanvas/FightPanel/AllObject/" + step));
                play.Do("wait 10"); // the guide's next line after its pause, a move, an attack, the enemy turn
            }
        }

        // The last line won the battle and the server counted the checkpoint.
        static void Won(Play play, int checkpoint)
        {
            Assert.True(UnityEngine.Object.FindObjectOfType<ResultUI>().Result.isWin);
            Assert.Contains(checkpoint, play.Server.Accounts["steam:vic"].S["checkpoints"].ToObject<int[]>());
        }

        [Fact]
        public void Tutorial1MovesAttacksAndEndsTurns()
        {
            using var play = Play.InBattle(60);
            play.Do("click BGCanvas/FightPanel/start");
            play.Do("wait 2");
            play.Shows("Name \"Captain\"");
            play.Shows("Content \"Welcome, commander! Let me show you how a battle works.\"");
            var teacher = (Hero)Cell(3, 3).Body;
            Guide(play, "n n w n 3,3 n w n w n 5,2 n");
            play.Do("click OverlayCanvas/guideUI Grid/4,4"); // not the cell the pointer shows: nothing happens
            Guide(play, "3,3 5,3 n 5,3");
            Assert.Same(teacher, Cell(5, 3).Body);
            Guide(play, "n w n n Bottom/Over n 5,3 2,3 2,3 Bottom/Over w 2,3 2,5 2,5 Bottom/Over w n 2,5 5,5 n 5,3 Bottom/Over w n 5,5");
            Assert.Equal("Slime", Cell(5, 3).Body.cname);
            Guide(play, "5,3 n");
            Assert.Null(Cell(5, 3).Body);
            Assert.Same(teacher, Cell(5, 5).Body);
            play.Shows("Content \"That's the basics. Good luck, commander!\"");
            Guide(play, "n");
            Won(play, 60);
        }

        [Fact]
        public void Tutorial2TeachesTheTokensWithADragInTheRow()
        {
            using var play = Play.InBattle(61);
            play.Do("click BGCanvas/FightPanel/start");
            play.Do("wait 2");
            Guide(play, "n n n n w n 0,0 0,3 1,3 n n");
            Guide(play, "3>2"); // the wrong place: the step comes again
            play.Shows("Content \"Let's try again with new tokens. Drag the sword token to the marked place at the front of the row.\"");
            Guide(play, "n 3>0");
            Assert.Equal(Collage.Sword, CollageController.Instance.collagePanel.GetChild(0).GetComponent<CollageItem>().collage);
            Guide(play, "n 0,0 0,3 1,3 n n w n n 0,3 3,3 4,3 n n 0,3 3,3 4,3 n n w n 3,3 7,3 7,3");
            Assert.Equal(54, Cell(7, 3).Body.hp); // four hearts from 6/60, the potion's 20% each
            Guide(play, "n n n n n w n w 7,3 2,3 2,3");
            Assert.Equal("Mentor", Cell(2, 3).Body.cname);
            Guide(play, "n");
            Won(play, 61);
        }
    
        [Fact]
        public void Tutorial3PointsAtSkillsAndCastsThem()
        {
            using var play = Play.InBattle(62);
            play.Do("click BGCanvas/FightPanel/start");
            play.Do("wait 2");
            Guide(play, "n n 0,0");
            const string skillIcon = "hover OverlayCanvas/Enter BGCanvas/FightPanel/AllObject/MyInfo/Skills/1";
            play.Do(skillIcon);
            play.Shows("Content \"This is my skill. Its tip tells you what it does.\"");
            play.Shows("Rally"); // the icon's tip
            Guide(play, "n n n n 0,3 n Energy n 1,3"); // the energy skill from the flag
            Assert.Null(Cell(1, 3).Body);
            Guide(play, "n n n n n n n n 2,3");
            play.Do(skillIcon);
            Guide(play, "n n 4,3 5,3 n 1>0 n 2,3 4,3 5,3"); // sword and shield on the way: the squire's skill
            Assert.Null(Cell(5, 3).Body);
            Assert.Equal("Squire", Cell(4, 3).Body.cname);
            Guide(play, "n n n");
            Won(play, 62);
        }

        [Fact]
        public void Tutorial4StoresATokenAndTakesItBackThenFightsTheOgre()
        {
            using var play = Play.InBattle(63);
            play.Do("click BGCanvas/FightPanel/start");
            play.Do("wait 2");
            Guide(play, "n n n 0,0 0,3 1,3 n 0>Collages"); // dropped back in the row: the step comes again
            play.Shows("Content \"You can keep a token for later. Drag the sword into the storage slot.\"");
            Guide(play, "n 0>Discards");
            Assert.Equal(Collage.Sword, CollageController.Instance.discardBoard.GetComponentInChildren<CollageItem>().collage);
            Guide(play, "n n Discards/Collage(Clone)>Collages");
            Assert.Equal(5, CollageController.Instance.Count);
            Assert.Contains(Collage.Sword, CollageController.Instance.collagePanel.GetComponentsInChildren<CollageItem>().Select(c => c.collage));
            Guide(play, "n 0,3 5,3 6,3 n n n w n n Bottom/Over w n n n n n 5,3 7,3 8,3");
            Assert.Equal(new[] { "Mentor", "Ogre", "Squire" }, new[] { Cell(7, 3), Cell(8, 3), Cell(8, 0) }.Select(c => c.Body.cname));
            Guide(play, "n n n n n n Tech 8,1 6,1 n n n Tech 7,0 8,3 n 8,0 8,2 8,3 Bottom/Over w 8,2 8,3");
            Assert.Equal("Squire", Cell(8, 2).Body.cname); // the ogre can't hit the squire beside it, he strikes last
            Assert.Null(Cell(8, 3).Body);
            Guide(play, "n n n");
            Won(play, 63);
        }
    }
}
