using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FunTests : Harness
    {
        static float Charge(BoostController b) =>
            (float)typeof(BoostController).GetField("chargedAmount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);

        [Fact]
        public void BoostChargesPerFrameAndByCombosAndSetChargeClamps()
        {
            Setup();
            BoostController boost = null;
            Host.Build(() => { boost = new GameObject("BoostController").AddComponent<BoostController>(); boost.chargeTimeStep = 1f; });
            Host.Advance(0.5f);
            Assert.Equal(0.5f, Charge(boost), 2);
            boost.chargeWithComboCompleted();
            Assert.Equal(0.6f, Charge(boost), 2);
            Host.Advance(1f);
            Assert.Equal(1f, Charge(boost));
            Assert.True(boost.isBoostAvailable());
            boost.chargeWithComboCompleted(); // charging stays off once full
            Assert.Equal(1f, Charge(boost));
            boost.setCharge(1.4f);
            Assert.Equal(1f, Charge(boost));
            boost.setCharge(-0.2f);
            Assert.Equal(0f, Charge(boost));
            Assert.False(boost.isBoostAvailable());
        }

        public class Receiver : MonoBehaviour
        {
            public List<string> got = new List<string>();
            void Knocked(GameObject sender) { got.Add(name + " " + sender.name); }
        }

        [Fact]
        public void CustomCollisionCallsItsReceiversOnlyForMaskedTaggedObjects()
        {
            Setup();
            Receiver main = null, other = null;
            CustomCollision cc = null;
            Rigidbody ball = null;
            Host.Build(() =>
            {
                main = new GameObject("Main").AddComponent<Receiver>();
                other = new GameObject("Other").AddComponent<Receiver>();
                cc = new GameObject("Vase").AddComponent<CustomCollision>();
                cc.gameObject.AddComponent<BoxCollider>();
                cc.collisionMask = 1 << 8;
                cc.tagRequired = true;
                cc.tagIfRequired = "Ball";
                cc.eventReceiver = main.gameObject;
                cc.methodName = "Knocked";
                cc.otherObjectsToCall = new List<EventReceiverData> { new EventReceiverData { receiver = other.gameObject, method = "Knocked" } };
                ball = new GameObject("Ball").AddComponent<Rigidbody>();
                ball.gameObject.AddComponent<BoxCollider>();
                ball.gameObject.layer = 8;
                ball.transform.position = new Vector3(0, 2, 0);
            });
            Host.Advance(1f); // untagged ball lands on the vase
            Assert.Empty(main.got);
            ball.gameObject.tag = "Ball";
            ball.transform.position = new Vector3(0, 2, 0);
            Host.Advance(1f);
            Assert.Equal(new[] { "Main Vase" }, main.got);
            Assert.Equal(new[] { "Other Vase" }, other.got);
            ball.gameObject.layer = 9;
            ball.transform.position = new Vector3(0, 2, 0);
            Host.Advance(1f);
            Assert.Single(main.got);
        }
    }
}
