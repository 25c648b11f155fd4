/*
 * Checks money flowing from visitor tickets to the wallet. PayTickets makes visitors pass through
 * the entrance trigger, and each ticket puts a 5-unit wad on the money stack. The player, a money
 * helper or a restart then moves the stack into the wallet. Several tests also take wads from the
 * MoneyDropper after the player has already taken them, and check that each wad is paid only once.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MoneyTests
    {
        /// <summary>Visitors walk from the spawn point into the entrance trigger, then the wads land on the stack.</summary>
        private static void PayTickets(ZooScene scene, int visitors)
        {
            // Each visitor is made active at the spawn point, moved into the entrance, then
            // deactivated. The final half-second lets the wads land.
            for (int i = 0; i < visitors; i++)
            {
                Visiter visitor = Object.Instantiate(scene.VisitorsPool.Prefab, scene.VisitorsSpawnPoint.position, Quaternion.identity);
                Run.Commands(scene, "wait 0.1");
                visitor.transform.position = scene.Entrance.transform.position;
                Run.Commands(scene, "wait 0.1");
                visitor.gameObject.SetActive(false);
            }
            Run.Commands(scene, "wait 0.5");
        }

        /// <summary>
        /// The joystick vector (0.555, -0.832) has a length of about 1. Two seconds along it brings
        /// the player from the start onto the stack, and the two seconds after stopping let the
        /// pickup finish.
        /// </summary>
        private static string WalkOntoStack(ZooScene scene) => Run.Commands(scene, "joy 0.555 -0.832", "wait 2", "joy 0 0", "wait 2");

        [Fact]
        public void ThePlayerOnTheStackTakesEveryWadIntoTheWalletOnce()
        {
            ZooScene scene = Run.NewGame();
            PayTickets(scene, 3);
            int balance = scene.Wallet.Balance;

            string screen = WalkOntoStack(scene);

            Assert.Empty(scene.MoneyStack.WadOfMonies);
            // Three tickets at 5 each add 15.
            Assert.Equal(balance + 15, scene.Wallet.Balance);
            Assert.Contains($"Balance: {balance + 15}", screen);
            Assert.Contains("Picked Money Text(Clone): 5", screen);

            // Walking off the stack and back onto it pays nothing more, because every wad was
            // taken once.
            Run.Commands(scene, "joy -0.555 0.832", "wait 1", "joy 0.555 -0.832", "wait 1", "joy 0 0", "wait 1");
            Assert.Equal(balance + 15, scene.Wallet.Balance);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AWadTheVisitorsDropAfterAPickIsTakenByAMoneyHelperOntoTheStackAndByThePlayer()
        {
            ZooScene scene = Run.NewGame();
            PayTickets(scene, 3);
            WalkOntoStack(scene);
            Run.Commands(scene, "joy -0.555 0.832", "wait 1", "joy 0 0");
            int balance = scene.Wallet.Balance;

            // The pool hands out wads the player took; a visitor drops them at the second money point.
            Transform visitor = new GameObject("Visitor").transform;
            visitor.position = scene.MoneyHelperPoints[1].transform.position;
            scene.MoneyDropper.Drop(visitor, 5);
            scene.MoneyDropper.Drop(visitor, 5);
            scene.MoneyHelpersAmount.SetValue(1f);
            Run.Commands(scene, "wait 12");
            // The money helpers carry both dropped wads, 5 + 5, onto the stack.
            Assert.Equal(10, scene.MoneyStack.AllMoneyAmount);

            scene.Player.transform.position = scene.MoneyStackPickZone.transform.position;
            Run.Commands(scene, "wait 2");
            Assert.Equal(balance + 10, scene.Wallet.Balance);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThePlayerOnThePadTakesTheWholeStackWhileAVisitorDropsAWadThePlayerTookBefore()
        {
            ZooScene scene = Run.NewGame();
            Vector3 pad = scene.MoneyStackPickZone.transform.position;
            PayTickets(scene, 3);
            scene.Player.transform.position = pad;
            Run.Commands(scene, "wait 2");
            // Moves the player three units off the pad before the next two tickets, so their wads
            // stay on the stack until the player comes back.
            scene.Player.transform.position = pad - Vector3.forward * 3;
            Run.Commands(scene, "wait 0.1");
            PayTickets(scene, 2);
            int balance = scene.Wallet.Balance;

            // The pool hands out the wad the player took last, which still stands where the player takes wads.
            scene.Player.transform.position = pad;
            Run.Commands(scene, "wait 0.1");
            scene.MoneyDropper.Drop(new GameObject("Visitor").transform, 5);
            Run.Commands(scene, "wait 2");

            Assert.Empty(scene.MoneyStack.WadOfMonies);
            // Only the two later tickets, worth 10, are paid. The wad dropped during the pickup
            // adds nothing to the wallet.
            Assert.Equal(balance + 10, scene.Wallet.Balance);
        }

        [Fact]
        public void AWadInFlightIsPaidOnceWhenSomethingElseStepsOnThePad()
        {
            ZooScene scene = Run.NewGame();
            PayTickets(scene, 1);
            int balance = scene.Wallet.Balance;

            scene.Player.transform.position = scene.MoneyStackPickZone.transform.position;
            Run.Commands(scene, "wait 0.1");
            // A second body with a collider and a rigidbody steps onto the pad while the wad is
            // still moving to the player.
            GameObject other = new GameObject("Other", typeof(BoxCollider), typeof(Rigidbody));
            other.transform.position = scene.MoneyStackPickZone.transform.position;
            Run.Commands(scene, "wait 1");

            // The one ticket is paid exactly once, as 5.
            Assert.Equal(balance + 5, scene.Wallet.Balance);
        }

        [Fact]
        public void BalanceAndMoneyStackSurviveAQuitAndANewStart()
        {
            ZooScene scene = Run.NewGame();
            PayTickets(scene, 3);
            WalkOntoStack(scene);
            PayTickets(scene, 2);
            int balance = scene.Wallet.Balance;

            scene = Run.Restart();
            // The balance is kept across the restart before any frame has run.
            Assert.Equal(balance, scene.Wallet.Balance);

            Run.Commands(scene, "wait 0.05");
            // Within the first 0.05 seconds after the restart, the two wads left on the stack are
            // added to the wallet.
            Assert.Equal(balance + 10, scene.Wallet.Balance);
            Assert.Empty(scene.MoneyStack.WadOfMonies);
        }

        [Fact]
        public void TheBalanceCounterCountsUpToTheNewBalanceOverItsDuration()
        {
            ZooScene scene = Run.NewGame();
            Run.Commands(scene, "wait 2");
            int balance = scene.Wallet.Balance;

            scene.Wallet.Replenish(100);

            // The balance text has not reached the new value after 0.4 seconds, but has after 0.9
            // seconds in total, so the count-up takes between those two times.
            Assert.DoesNotContain($"Balance: {balance + 100}", Run.Commands(scene, "wait 0.4"));
            Assert.Contains($"Balance: {balance + 100}", Run.Commands(scene, "wait 0.5"));
        }
    }
}
