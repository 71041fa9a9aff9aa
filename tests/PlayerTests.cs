// Tests the player in the start's game scene (scene 2): walking, turning, step sound, dodge and dust.
using Assets.Scripts.Behaviours.Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : World
    {
        Transform player;
        PlayerDodge dodge;

        void Play()
        {
            EngineLoop.LoadScene(2);
            Frames(1);
            player = GameObject.Find("Player").transform;
            dodge = player.GetComponent<PlayerDodge>();
        }

        /// <summary>How far the player moves in the next frame.</summary>
        Vector3 Step()
        {
            Vector3 p = player.position;
            Frames(1);
            return player.position - p;
        }

        /// W walks towards the crosshair; A, D and S first turn left, right and back of it; on release it slows to a stop.
        [Fact]
        public void KeysWalkRelativeToTheCrosshair()
        {
            Play();
            GameObject.Find("Crosshair").transform.position = new Vector3(1000, 1, 0);
            foreach (var (key, yaw) in new[] { (KeyCode.W, 90f), (KeyCode.A, 0f), (KeyCode.D, 180f), (KeyCode.S, 270f) })
            {
                Input.SetKey(key, true);
                Frames(40);
                Assert.Equal(0, Mathf.DeltaAngle(yaw, player.eulerAngles.y), 0);
                Vector3 step = Step();
                Assert.Equal(7 * 0.02f, step.magnitude, 2);
                Assert.Equal(0, Vector3.Angle(Quaternion.Euler(0, yaw, 0) * Vector3.forward, step), 0);
                Input.SetKey(key, false);
                Frames(5);
                Assert.InRange(Step().magnitude, 0.03f, 0.1f);
                Frames(100);
                Assert.True(Step().magnitude < 0.001f);
            }
        }

        /// The player turns more slowly once it has been off the ground for a while.
        [Fact]
        public void TurnsSlowerInTheAir()
        {
            Play();
            Hold(KeyCode.D, 5);
            Assert.Equal(30, player.eulerAngles.y, 0);
            Frames(50);
            Hold(KeyCode.Space, 1);
            Frames(7);
            Hold(KeyCode.D, 5);
            Assert.Equal(40, player.eulerAngles.y, 0);
        }

        /// The step sound keeps playing at a volume that follows the speed, and is silent while dodging.
        [Fact]
        public void StepVolumeFollowsTheSpeed()
        {
            Play();
            AudioSource steps = player.GetComponent<AudioSource>();
            Frames(30);
            Assert.True(steps.isPlaying);
            Assert.Equal(0, steps.volume);
            Input.SetKey(KeyCode.D, true);
            Frames(100);
            Assert.Equal(0.8f, steps.volume, 2);
            Input.SetKey(KeyCode.D, false);
            Frames(10);
            Assert.Equal(Step().magnitude / 0.02f / 7 * 0.8f, steps.volume, 1);
            Input.SetKey(KeyCode.W, true);
            Frames(50);
            Hold(KeyCode.Space, 10);
            Assert.True(dodge.IsDodging());
            Assert.Equal(0, steps.volume);
        }

        /// Space dodges up and back onto the ground along the facing; held, the next dodge starts only after landing.
        [Fact]
        public void DodgeRisesAndLandsAlongTheFacing()
        {
            Play();
            Hold(KeyCode.D, 20);
            Frames(100);
            Vector3 start = player.position;
            float top = 0;
            Input.SetKey(KeyCode.Space, true);
            Frames(1);
            for (int i = 0; i < 100 && dodge.IsDodging(); i++)
            {
                top = Mathf.Max(top, player.position.y);
                Frames(1);
            }
            Assert.False(dodge.IsDodging());
            Assert.True(top > 1.5f);
            Assert.Equal(1, player.position.y, 3);
            Assert.True((player.position - start).magnitude > 2);
            Assert.Equal(0, Vector3.Angle(player.forward, player.position - start), 0);
            Frames(1);
            Assert.True(dodge.IsDodging());
        }

        /// The dust's emission rate follows the speed between its minimum and maximum.
        [Fact]
        public void DustFollowsTheSpeed()
        {
            Play();
            ParticleSystem dust = GameObject.Find("Dust").particleSystem;
            Frames(5);
            Assert.Equal(10, dust.emissionRate);
            Input.SetKey(KeyCode.W, true);
            Frames(10);
            Assert.Equal(Step().magnitude * 4 / 0.02f, dust.emissionRate, 1);
            Assert.InRange(dust.emissionRate, 11, 34);
            Hold(KeyCode.Space, 5);
            Assert.Equal(35, dust.emissionRate);
        }
    }
}
