/*
 * Each test builds components on game objects and drives them by advancing PlayerLoop, one frame
 * at a time with Frame or over a span of game time with Run, then checks state and timing. The
 * constructor resets the shared loop before every test, so the tests depend on running one at a
 * time. Static state outside the loop, such as ScoreBoard.Made, is reset by the test that reads
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Assets.BrareNia.Behaviours;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.ComponentModel.Binding;
using Assets.BrareNia.Core;
using Assets.BrareNia.Fsm;
using Assets.BrareNia.Fsm.States;
using Assets.BrareNia.Game.Background.Parallax;
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Services;
using Assets.BrareNia.Threading;
using UnityEngine;
using Xunit;

namespace Assets.Tests.Framework
{
    /// <summary>
    /// The framework's parts that run on the player loop: services, bindings, state machine, threading, coroutines and
    /// parallax backgrounds, each joined as the game joins it.
    /// </summary>
    public class PlayerLoopTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before every test and each
        /// starts on a fresh loop.
        /// </summary>
        public PlayerLoopTests()
        {
            PlayerLoop.Reset();
        }

        public class Clock
        {
        }

        public interface IScoreBoard
        {
            Clock Clock { get; }
        }

        public class ScoreBoard : IScoreBoard
        {
            /// <summary>
            /// Static, so it counts constructions across tests; the test that reads it sets it to 0
            /// first.
            /// </summary>
            public static int Made;

            public ScoreBoard(Clock clock)
            {
                Clock = clock;
                Made++;
            }

            public Clock Clock { get; private set; }
        }

        public class Registration : IoCBehaviour
        {
            /// <summary>
            /// The test never calls this: adding the component to a game object is enough, since
            /// the services resolve right after AddComponent.
            /// </summary>
            protected override void RegisterServices(SimpleIoc container)
            {
                container.Register<Clock>();
                // ScoreBoard's constructor needs a Clock, so the container builds one from the
                // registration above; the test checks that it is the same instance a direct lookup
                // of Clock gives.
                container.Register<IScoreBoard, ScoreBoard>();
            }
        }

        [Fact]
        public void ARegisteredClassIsBuiltOnceWithItsDependencies()
        {
            ScoreBoard.Made = 0;
            new GameObject("services").AddComponent<Registration>();

            var board = SimpleIoc.Default.GetInstance<IScoreBoard>();
            // Two lookups give one object and the constructor ran once, so a registered class is
            // kept as a single instance.
            Assert.Same(board, SimpleIoc.Default.GetInstance<IScoreBoard>());
            Assert.Same(SimpleIoc.Default.GetInstance<Clock>(), board.Clock);
            Assert.Equal(1, ScoreBoard.Made);
        }

        public class Settings : ObservableObject
        {
            private int _volume;
            private bool _sound;

            public int Volume
            {
                get { return _volume; }
                set { Set(ref _volume, value, "Volume"); }
            }

            public bool Sound
            {
                get { return _sound; }
                set { Set(ref _sound, value, "Sound"); }
            }
        }

        [Fact]
        public void ABoundCallbackFollowsItsPropertyUntilDisposed()
        {
            var settings = new Settings();
            var binder = new DataBindingController();
            var seen = new List<int>();
            var any = 0;
            // false: no call at binding time, only on later changes of Volume; the rebinding below
            // with true calls back at once.
            binder.Bind(settings, "Volume", s => seen.Add(s.Volume), false);
            // Bound with no property name, the callback runs once when bound and then on every
            // property change: 1 now, 3 after the Volume and Sound changes.
            binder.Bind(settings, s => any++);
            Assert.Equal(1, any);

            settings.Volume = 3;
            // Setting the same value again raises no change, so neither callback counts it.
            settings.Volume = 3;
            settings.Sound = true;
            Assert.Equal(new[] { 3 }, seen);
            Assert.Equal(3, any);

            // Dispose drops every binding, so the change to 5 reaches no callback; binding again
            // with true calls back at once with the current 5.
            binder.Dispose();
            settings.Volume = 5;
            Assert.Equal(new[] { 3 }, seen);
            binder.Bind(settings, "Volume", s => seen.Add(s.Volume), true);
            Assert.Equal(new[] { 3, 5 }, seen);
        }

        [Fact]
        public void AStateMachineStepsThroughItsStates()
        {
            var machine = new FiniteStateMachine();
            var polls = 0;
            // Records the poll count when the machine reaches this state; the FunctionState moves
            // on only when its function returns true, here on the third call.
            var last = new SingleActionState(d => d["end"] = polls);
            // Then and Wait append states in order, and the first one appended becomes the initial
            // state, as the two-wait test checks.
            machine.GetConfiguration()
                .Then(new SingleActionState(d => d["start"] = Time.time))
                .Wait(0.5f)
                .Then(new FunctionState(d => ++polls == 3))
                .Then(last);
            machine.Start();

            var frames = 0;
            // The 100-frame bound stops a machine that never arrives from looping forever; frames
            // ends as the number of frames taken.
            while (machine.CurrentState != last && frames++ < 100)
            {
                machine.Step();
                PlayerLoop.Frame();
            }
            // One more Step runs the last state's action, which writes "end".
            machine.Step();

            Assert.Equal(3, machine.Data["end"]);
            Assert.True(Time.time >= 0.5f);
            // The count is the frames spent in the 0.5 s wait, plus a step for the first action
            // and three polls of the function state; the range allows for where a frame boundary
            // falls.
            Assert.InRange(frames, 17, 21);
        }

        [Fact]
        public void AStateMachineRunsTwoWaitsInARow()
        {
            var machine = new FiniteStateMachine();
            var last = new SingleActionState(d => { });
            // Two waits in a row: the machine must leave the first after 0.2 s and then spend 0.3
            // s more, so game time is at least 0.5 when it reaches the last state.
            machine.GetConfiguration().Wait(0.2f).Wait(0.3f).Then(last);
            machine.Start();

            var frames = 0;
            while (machine.CurrentState != last && frames++ < 100)
            {
                machine.Step();
                PlayerLoop.Frame();
            }

            Assert.Same(last, machine.CurrentState);
            Assert.True(Time.time >= 0.5f);
            // The initial state is the first wait, and a state's ToString gives its type's full
            // name.
            Assert.Equal(typeof(WaitState).FullName, machine.GetConfiguration().InitialState.ToString());
        }

        [Fact]
        public void QueuedWorkRunsOnTheLoopAndACompletionSourceEndsAWait()
        {
            var context = new GameObject("context").AddComponent<UnityThreadContext>();
            var loopThread = Thread.CurrentThread.ManagedThreadId;
            var ranOn = -1;
            // Queueing from another thread only stores the action: it has not run when the worker
            // ends, and it runs on the next frame on the thread driving the loop.
            var worker = new Thread(() => UnityThreadContext.Instance.QueueOnMainThread(() => ranOn = Thread.CurrentThread.ManagedThreadId));
            worker.Start();
            worker.Join();
            Assert.Equal(-1, ranOn);
            PlayerLoop.Frame();
            Assert.Equal(loopThread, ranOn);

            var source = new IoTaskCompletionSource();
            object result = null;
            // The coroutine yields the completion source itself and stays suspended over frames
            // until SetResult; it resumes on the next frame.
            context.StartCoroutine(Await(source, r => result = r));
            PlayerLoop.Frame();
            PlayerLoop.Frame();
            Assert.Null(result);
            source.SetResult("done");
            PlayerLoop.Frame();
            Assert.Equal("done", result);
        }

        private static IEnumerator Await(IoTaskCompletionSource source, System.Action<object> done)
        {
            yield return source;
            done(source.Result);
        }

        [Fact]
        public void TheCoroutineServiceCallsLaterAndLoopsWhileAsked()
        {
            var service = new CoroutineService(new GameObject("coroutines").AddComponent<UnityThreadContext>());
            var called = false;
            var loops = 0;
            service.CallAfter(1f, () => called = true);
            // Calls the function every 0.25 s while it returns true: true for calls 1 to 3 and
            // false on the fourth, which ends the loop, so loops stays at 4 although 2 s would
            // allow about eight calls.
            service.Loop(() => ++loops < 4, 0.25f);

            // 0.9 s is short of the 1 s delay; the next 0.2 s passes it.
            PlayerLoop.Run(0.9f);
            Assert.False(called);
            PlayerLoop.Run(0.2f);
            Assert.True(called);
            PlayerLoop.Run(2f);
            Assert.Equal(4, loops);
        }

        public class Sky : VerticalParallaxPhyBackgroundController
        {
            protected override bool CanUpdateLayers()
            {
                return true;
            }

            public override ParallaxPhyBackgroundLayer CreateLayer(int index)
            {
                var layer = new GameObject("layer " + index).AddComponent<VerticalParallaxPhyBackgroundLayer>();
                // Each layer's sprite is 10 high, which sets the spacing between consecutive
                // layers.
                layer.GetComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(10, 10, 0));
                return layer;
            }
        }

        [Fact]
        public void ParallaxLayersMoveAgainstTheBodyAndWrapAround()
        {
            var body = new GameObject("player").AddComponent<Rigidbody2D>();
            // With the body rising at 5 and RelativeSpeed 3, the layers move down 5 × 3 = 15 units
            // a second.
            body.velocity = new Vector2(0, 5);
            var sky = new GameObject("sky").AddComponent<Sky>();
            sky.Body = body;
            sky.RelativeSpeed = 3;
            // The first frame creates the layers, stacked one sprite height apart.
            PlayerLoop.Frame();
            var first = sky.GetCurrentLayer();
            var second = sky.GetNextLayer();
            Assert.Equal(10f, second.transform.position.y - first.transform.position.y, 3);

            // Layers 10 high under a camera 5 high leave the screen below -15, after one second at speed 15.
            PlayerLoop.Run(0.9f);
            // After 0.9 s the first layer has moved about 13.5 down but has not yet passed -15, so
            // it is still current.
            Assert.True(first.transform.position.y < -12f);
            Assert.Same(first, sky.GetCurrentLayer());

            // 0.3 s more carries it past the wrap point: the second layer becomes current and the
            // first is placed one height, 10, above it.
            PlayerLoop.Run(0.3f);
            Assert.Same(second, sky.GetCurrentLayer());
            Assert.Equal(10f, first.transform.position.y - second.transform.position.y, 3);
        }
    }
}
