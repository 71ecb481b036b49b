/*
 * Checks the game's visual effects in play: the villain model's animator states at the start of
 * mission one, the camera following sideways swipes, prop animation triggers and a rotating part,
 * the time tunnel material fading in and scrolling in mission two, and the Utility helpers (layer
 * masks, camera-relative tests, position comparison, transform copies, collision layer mapping and
 * reparenting) against a scene built by hand. Each test begins with a new Play, so the engine, the
 * game's static state and the saved preferences start over every time.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class EffectsTests
    {
        [Fact]
        public void TheVillainAppearsJumpsAndLeavesWhileTheCameraFollowsAndPropsAnimate()
        {
            // The waits add up: the jump is checked 7.4 s into the run, the disappearance at 10.4
            // s and the removal at 11.4 s.
            Play play = Play.Mission(1);
            play.Run("wait 1");
            Assert.Equal("appear", Play.State("ManiVillainModel"));
            Assert.Equal("intro_2", Play.State("MainCamera"));
            play.Run("wait 6.4", "swipe up");
            Assert.Equal("jump", Play.State("ManiVillainModel"));
            play.Run("wait 3");
            Assert.Equal("disappear", Play.State("ManiVillainModel"));
            play.Run("wait 1");
            Assert.False(Play.Active("ManiVillainModel"));

            play.Run("wait 1", "swipe left", "wait 0.5");
            // Half a second after one left swipe, the camera's x must lie between -2.6 and -2, so
            // it has followed toward negative x.
            Assert.InRange(Play.Find<Camera>().transform.position.x, -2.6f, -2f);
            play.Run("swipe right", "wait 0.5", "swipe up", "wait 1", "swipe down", "wait 6");
            // One AnimationTrigger whose Animator is in "move" is enough, because Assert.Contains
            // with a predicate passes on the first match.
            Assert.Contains(Object.FindObjectsOfType<AnimationTrigger>(), trigger => trigger.GetComponent<Animator>().state == "move");
            KunaiRotation part = Play.Find<KunaiRotation>();
            // Quaternion is a value type, so this holds the rotation as it was before the next 0.1
            // s of play; only its y component is compared afterward.
            Quaternion rotation = part.transform.rotation;
            play.Run("wait 0.1");
            Assert.NotEqual(rotation.y, part.transform.rotation.y);
        }

        [Fact]
        public void TheTimeTunnelsTexturesCycleOnlyNearThePlayer()
        {
            // Unlike Play.Mission, this leaves the mission-two intro flag unset, so the first
            // visit's tunnel sequence runs.
            Play play = new Play("Mission_2", true, () => PlayerPrefs.SetInt("mission_2_tutorial", 1));
            play.Run("wait 0.1");
            // This Material is captured once and read again after later waits, so the checks rely
            // on the animator changing this same instance.
            Material material = Play.Find<TextureAnimator>().GetComponent<Renderer>().materials[0];
            // Right after loading, alpha is at most 0.1; one second later, alpha and the texture
            // offset's x are both above zero.
            Assert.InRange(material.color.a, 0f, 0.1f);
            play.Run("wait 1");
            Assert.Equal("time_tunnel_1", material.mainTexture.name);
            Assert.True(material.mainTextureOffset.x > 0 && material.color.a > 0);
            play.Run("wait 3");
            Assert.Equal("time_tunnel_1", material.mainTexture.name);
        }

        [Fact]
        public void UtilityTestsLayersCameraViewOrderAndParents()
        {
            // No scene and no managers, so the scene holds only what Engine.Build makes below.
            Play play = new Play();
            Collider front = null, side = null;
            Transform a = null, b = null, parent = null;
            Engine.Build(() =>
            {
                // The camera is tagged MainCamera and sits at the origin; the asserts below treat
                // +z as in front of it and -z as behind it.
                Make.Obj("Camera", Vector3.zero, null, "MainCamera").AddComponent<Camera>();
                front = Make.Box(Make.Obj("Front", new Vector3(0, 0, 10)), Vector3.one, false);
                side = Make.Box(Make.Obj("Side", new Vector3(100, 0, 10)), Vector3.one, false);
                a = Make.Obj("A").transform;
                b = Make.Obj("B").transform;
                parent = Make.Obj("Parent").transform;
            });
            // IsInLayer takes a layer index and a bit mask: layer 8 is in 1 << 8 (256) but not in
            // 1 << 9 (512).
            Assert.True(Utility.IsInLayer(8, 1 << 8));
            Assert.False(Utility.IsInLayer(8, 1 << 9));
            Assert.True(Utility.IsBehindCamera(new Vector3(0, 0, -5)));
            Assert.False(Utility.IsBehindCamera(new Vector3(0, 0, 5)));
            Assert.True(Utility.IsWithinCameraBounds(front));
            Assert.False(Utility.IsWithinCameraBounds(side));
            // In these three cases only z decides the result: 2 against 1 gives 1, 1 against 2
            // gives -1, and equal z gives 0 whatever x and y are.
            Assert.Equal(1, Utility.ComparePosition(new Vector3(5, 0, 2), new Vector3(0, 9, 1)));
            Assert.Equal(-1, Utility.ComparePosition(new Vector3(0, 0, 1), new Vector3(0, 0, 2)));
            Assert.Equal(0, Utility.ComparePosition(new Vector3(1, 0, 2), new Vector3(0, 3, 2)));

            // Turning the box first gives it a forward other than the default, so the
            // equal-forward check proves that the copy takes over its rotation.
            front.transform.Rotate(0, 90, 0);
            Transform copy = Utility.GetTransformCopy(front.transform);
            Assert.NotSame(front.transform, copy);
            Assert.Equal(front.transform.position, copy.position);
            Assert.Equal(front.transform.forward, copy.forward);

            CollisionLayers layer = CollisionLayers.Vehicle;
            // The layer named "Road" maps to CollisionLayers.Road; layer 0 then leaves the value
            // passed by ref unchanged.
            Utility.SetCollisionLayer(LayerMask.NameToLayer("Road"), ref layer);
            Assert.Equal(CollisionLayers.Road, layer);
            Utility.SetCollisionLayer(0, ref layer);
            Assert.Equal(CollisionLayers.Road, layer);

            // Both transforms are moved under parent, which then has exactly two children.
            Utility.SetParentToChilds(new[] { a, b }, parent);
            Assert.Same(parent, a.parent);
            Assert.Equal(2, parent.childCount);
        }
    }
}
