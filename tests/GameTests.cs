using System.Linq;
using Example;
using SuspiriaProfundis;
using UnityEngine;
using Xunit;
using static Tests.Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Steps read as the example reads its input, and what the screen shows after them.
    public static class Play
    {
        public static void Steps(params string[] lines)
        {
            foreach (string line in lines)
                Program.Step(line);
        }

        public static Vector3 PlayerAt => Object.FindObjectOfType<PlayerManager>().transform.position;
        public static GameValues Values => Object.FindObjectOfType<ValueAccessor>().values;
        public static string Screen => Program.Screen();
    }

    // One test for each thing the game does, played on the example's scenes through GameManager,
    // with keys pressed as a player would.
    public class GameTests
    {

        [Fact]
        public void StartingALevelOpensTheEyesFadesInAndGivesControlAfterOneSecond()
        {
            Scenes.Play();
            Steps("W for 0.5");
            Assert.Equal(new Vector3(0, 1, 0), PlayerAt);
            Assert.Contains("eyes: OpenEye", Screen);
            Assert.Contains("music: hotel", Screen);
            Assert.Contains("sounds: Birds Wind", Screen);
            Assert.False(Values.firstScene);
            Steps("W for 1");
            Assert.True(PlayerAt.z > 0.5f);
            Assert.Equal(Object.FindObjectOfType<PlayerManager>().GetHead().position, Object.FindObjectOfType<CameraManager>().transform.position);
        }

        [Fact]
        public void WalkingFollowsTheFacingShiftTriplesThePushAndStepsSound()
        {
            Scenes.Play();
            Steps("for 1.2", "W for 1");
            float walked = PlayerAt.z;
            Assert.True(walked > 3);
            Assert.Contains("Footsteps", Screen);
            Steps("for 1");
            Assert.DoesNotContain("Footsteps", Screen);
            Steps("mouse 180 0", "W LeftShift for 1");
            Assert.True(walked - PlayerAt.z > 2.5f * walked);
            Assert.Equal(0, PlayerAt.x, 3);
        }

        [Fact]
        public void AimingShowsTheBoxAndEUsesWhatIsAimedAt()
        {
            Scenes.Play();
            Steps("for 1.2");
            Assert.Contains("aim: [Stranger]", Screen);
            Steps("mouse 30 0", "E");
            Assert.True(Values.switches["RoomKey"]);
            Assert.Null(Program.Find("Key"));
            Assert.DoesNotContain("aim:", Screen);
            Steps("mouse 30 0", "E");
            Assert.True(Values.switches["Leaf1"]);
            Assert.Contains("console: Found a fragment of an ancient leaf...", Screen);
            Assert.Contains("leaves: 1\n", Screen);
            Steps("mouse 30 0", "E");
            Assert.Contains("console: Checkout was at noon. Yesterday.", Screen);
            Steps("mouse 30 0", "E");
            Assert.Contains("Static", Screen);
            Steps("mouse 30 0", "E");
            Assert.Contains("Flyer1 flying, spider", Screen);
            Steps("for 3");
            Assert.DoesNotContain("console:", Screen);
            Assert.Contains("Flyer2 flying", Screen);
            Steps("mouse 30 0", "E");
            float[] road = Engine.All<Transform>().Where(t => t.gameObject.name == "RoadPiece(Clone)").Select(t => t.position.z).OrderBy(z => z).ToArray();
            Assert.Equal(new[] { -12f, -2f, 8f, 18f }, road.Select(z => (float)System.Math.Round(z, 3)));
            Steps("mouse 0 -60");
            Assert.DoesNotContain("aim:", Screen);
        }

        [Fact]
        public void TalkingStepsThroughLinesChoicesAndTheEnd()
        {
            Scenes.Play();
            Steps("for 1.2", "E for 0.2");
            Assert.Contains("  Stranger: Another guest, at this hour?\n  > 1. Who are you?\n    2. Where am I?\n    3. Goodnight.\n", Screen);
            Assert.Equal(new Vector3(0, 1.6f, 1), Object.FindObjectOfType<CameraManager>().transform.position);
            Steps("DownArrow");
            Assert.Contains("> 2. Where am I?", Screen);
            Steps("UpArrow", "Return");
            Assert.Contains("  | Stranger: Another guest, at this hour?\n  | You: Who are you?\n  Stranger: Nobody you would remember.\n  > 1. Fair enough.", Screen);
            Steps("Alpha2");
            Assert.Contains("  | You: Where am I?\n  Stranger: Deeper than you think.\n  > 1. Who are you?\n    2. Goodnight.\n", Screen);
            Steps("hover 2");
            Assert.Contains("> 2. Goodnight.", Screen);
            Steps("click 2");
            Assert.Null(Program.Find("DialogueScreen"));
            Steps("W for 0.5");
            Assert.True(PlayerAt.z > 0.5f);
        }

        [Fact]
        public void ADoorClosesTheEyesAndLoadsItsSceneTwoSecondsLaterAndTheRoadLeafDropsThenItsDoorFires()
        {
            Scenes.Play();
            Steps("for 3.5", "mouse 210 0", "E");
            Assert.Contains("eyes: CloseEye", Screen);
            Assert.Contains("DoorCreak", Screen);
            Steps("for 1.8");
            Assert.Equal("HotelRoom", Engine.scene);
            Scenes.mixer.GetFloat("MusicVolume", out float faded);
            Assert.Equal(-80, faded, 1);
            Steps("for 0.2");
            Assert.Equal("Lake", Engine.scene);
            Assert.Contains("music: outside", Screen);
            Assert.Equal(new Vector3(0, 1, 0), PlayerAt);

            Steps("for 1.2", "mouse 270 0", "E");
            Assert.True(Values.switches["Leaf2"] && Values.switches["RoadConstruction"]);
            Assert.False(Program.Find("Road leaf").GetComponent<SpriteRenderer>().enabled);
            Steps("for 0.5");
            Assert.Null(Program.Find("LeafMesh"));
            Steps("for 2");
            Assert.Contains("eyes: CloseEye", Screen);
            Steps("for 2");
            Assert.Equal("Island", Engine.scene);
            Assert.Contains("leaves: 2\n", Screen);
        }

        [Fact]
        public void TheBedPromptCancelsAndSleepGoesBackToTheHotelRoom()
        {
            Scenes.Play("Bedroom");
            Steps("for 1.2", "mouse 240 0", "E");
            Assert.Contains("prompt: Go to bed? [Rest] [Sleep] [Cancel]", Screen);
            Steps("W for 0.5");
            Assert.Equal(new Vector3(0, 1, 0), PlayerAt);
            Steps("button Cancel");
            Assert.DoesNotContain("prompt:", Screen);
            Steps("mouse 30 0");
            Assert.Contains("aim: [Road leaf]", Screen);
            Steps("mouse -30 0", "E", "button Sleep for 2.1");
            Assert.Equal("HotelRoom", Engine.scene);
            Assert.Equal(new Vector3(0, 1, 0), PlayerAt);
        }

        [Fact]
        public void TheTurtleComesUpForARideAndGoesAwayOnCancel()
        {
            Scenes.Play("Lake");
            Steps("for 1.2", "mouse 240 0", "E");
            Assert.Contains("prompt: Take a Ride? [Ride] [Cancel]", Screen);
            Assert.Contains("Turtle", Screen);
            Steps("button Cancel");
            Assert.DoesNotContain("prompt:", Screen);
            Assert.DoesNotContain("Turtle", Screen);
            Steps("E", "button Ride for 2.1");
            Assert.Equal("Island", Engine.scene);
            Assert.Equal(new Vector3(0, 1, -14), PlayerAt);
        }

        [Fact]
        public void WalkingIntoTheStormTheHallwayAndTheEnd()
        {
            Scenes.Play();
            Steps("for 1.2", "W for 1.8");
            Assert.Contains("music: daorNepo", Screen);
            Assert.Contains("sounds: Footsteps Wind Rain\n  sky: RainSky, fog (0.3, 0.3, 0.35) at 0.1, Rain", Screen);
            Assert.Null(Object.FindObjectOfType<StormActivator>());
            Steps("S for 3.5");
            Assert.Contains("world: RoomA, spider", Screen);
            Steps("W for 1.5", "mouse -90 0", "W for 3");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void TheSpiderPawsWhileItGrazesThenWalksToASpotAndGrazesAgain()
        {
            Random.InitState(5);
            Scenes.Play();
            Animator spider = Program.Find("Spider").GetComponent<Animator>();
            int pawsBeforeWalk = -1;
            for (int second = 0; second < 120 && pawsBeforeWalk < 0; second++)
            {
                Steps("for 1");
                if (spider.GetBool("Walking"))
                    pawsBeforeWalk = spider.triggers.Count;
            }
            Assert.True(pawsBeforeWalk > 0);
            while (spider.GetBool("Walking"))
                Steps("for 0.1");
            Vector3 at = spider.transform.position;
            Assert.Contains(new[] { new Vector3(20, 0.5f, 28), new Vector3(28, 0.5f, 20) }, spot => Vector3.Distance(spot, at) < 1.5f);
        }
    }
}
