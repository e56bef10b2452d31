using Example;
using SuspiriaProfundis;
using UnityEngine;
using Xunit;
using static Tests.Play;

namespace Tests
{
    // The rules that the game rests on.
    public class RuleTests
    {
        [Theory]
        [InlineData(4, "SleepTwo", 0)]
        [InlineData(35, "SleepOne", 0)]
        [InlineData(0, "Bedroom", 1)]
        public void RestRollsForWhereToWakeUp(int seed, string scene, int spawn)
        {
            Scenes.Play();
            Steps("for 1.2", "mouse 240 0", "E");
            Random.InitState(seed);
            Steps("button Rest for 2.1");
            Assert.Equal(scene, Engine.scene);
            Assert.Equal(spawn, Values.GetSpawn());
        }

        [Fact]
        public void ANumberKeyWithNoChoiceDoesNothing()
        {
            Scenes.Play();
            Steps("for 4", "E for 0.2");
            string before = Screen.Substring(Screen.IndexOf('\n'));
            Steps("Alpha4");
            Assert.Equal(before, Screen.Substring(Screen.IndexOf('\n')));
        }

        [Fact]
        public void BothKeysOfAnAxisHoldStillAndThePitchStopsAtNinety()
        {
            Scenes.Play();
            Steps("for 1.2", "W S A D for 1");
            Assert.Equal(new Vector3(0, 1, 0), PlayerAt);
            Steps("mouse 0 500");
            Assert.Equal(270, Object.FindObjectOfType<CameraManager>().rotateLayer.rotation.eulerAngles.x, 1);
            Steps("mouse 0 -1000");
            Assert.Equal(90, Object.FindObjectOfType<CameraManager>().rotateLayer.rotation.eulerAngles.x, 1);
        }

        [Fact]
        public void AFadeReachesItsLevelAndHoldsAboveSilence()
        {
            Scenes.Play();
            Steps("for 4");
            MonoBehaviour runner = Object.FindObjectOfType<GameManager>();
            runner.StartCoroutine(FadeMixerGroup.StartFade(Scenes.mixer, "SFXVolume", 1, 0.5f, 0.5f));
            runner.StartCoroutine(FadeMixerGroup.StartFade(Scenes.mixer, "MusicVolume", 1, 0, 0));
            Steps("for 0.4");
            Scenes.mixer.GetFloat("SFXVolume", out float waiting);
            Assert.Equal(0, waiting, 3);
            Steps("for 1.2");
            Scenes.mixer.GetFloat("SFXVolume", out float sfx);
            Scenes.mixer.GetFloat("MusicVolume", out float music);
            Assert.Equal(20 * System.MathF.Log10(0.5f), sfx, 3);
            Assert.Equal(-80, music, 1);
        }

        [Fact]
        public void ASceneEnteredWithoutNewThingKeepsItsMusicPlayingAndGivesControlAtOnce()
        {
            Scenes.Play();
            Steps("for 1.2", "mouse 90 0", "W for 1.6");
            Assert.Equal("Lake", Engine.scene);
            AudioSource music = Object.FindObjectOfType<GameManager>().GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("hotel", music.clip.name);
            Assert.True(Values.musicLeftOff > 2);
            Assert.Contains("eyes: EyeOpen", Screen);
            Steps("W for 0.3");
            Assert.True(music.time > Values.musicLeftOff);
            Assert.True(Vector3.Distance(new Vector3(0, 1, -14), PlayerAt) > 0.5f);
        }
    }
}
