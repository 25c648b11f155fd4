/*
 * Builds the money loop of the scene: a shared wallet and its balance counter, pools of world and
 * UI wads, the stack that collects wads, the entrance that reads a ticket cost, a dropper, and a
 * picker on the player that moves wads into the wallet. Components are created and their fields
 * filled by name through chained Set calls, each of which returns the same component. The stack's
 * pad starts and stops picking, and the picker, the pick animation and the floating text all share
 * the wallet and the balance UI. BuildMoney reads Player and Canvas, so both must be built before
 * it runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The money: wallet, balance, the entrance that takes tickets, the money stack, wad pools, the picker.</summary>
    public partial class ZooScene
    {
        public WalletSO Wallet { get; private set; }
        public UpgradableValue TicketCost { get; private set; }
        public BalanceLoader BalanceLoader { get; private set; }
        public BalancePresenter BalancePresenter { get; private set; }
        public EnterTicketPay Entrance { get; private set; }
        public MoneyStack MoneyStack { get; private set; }
        public InteractableCollision MoneyStackPickZone { get; private set; }
        public MoneyStackSaver MoneyStackSaver { get; private set; }
        public WadOfMoneyPool WadOfMoneyPool { get; private set; }
        public WadOfMoneyUIPool WadOfMoneyUIPool { get; private set; }
        public MoneyDropper MoneyDropper { get; private set; }
        public PlayerMoneyPicker PlayerMoneyPicker { get; private set; }

        partial void BuildMoney()
        {
            Wallet = Shared<WalletSO>("Wallet");
            // ??= creates the event only when the shared wallet has none, so listeners already on
            // an existing event are kept and the presenters wired below always find an event.
            Wallet.BalanceChanged ??= new UnityEvent();
            TicketCost = Shared<UpgradableValue>("Ticket Cost").Set("_baseValue", 5f);

            BalanceLoader = Add<BalanceLoader>("Balance Loader").Set("_wallet", Wallet).Set("_defaultMoneyAmount", 0);

            Transform balance = Ui("Balance Counter", Canvas);
            Text balanceText = Label("Balance", balance);
            BalancePresenter = balance.gameObject.AddComponent<BalancePresenter>()
                .Set("textField", balanceText).Set("addColor", Color.green).Set("substractColor", Color.red).Set("_wallet", Wallet);

            WadOfMoney wadPrefab = Prefab<WadOfMoney>("Wad Of Money");
            // The wad prefab gets a kinematic body, so physics does not move it, and a 0.4 by 0.1
            // by 0.2 box collider.
            wadPrefab.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            wadPrefab.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.2f);
            WadOfMoneyPool = Add<WadOfMoneyPool>("Wad Of Money Pool", null, new Vector3(0f, -10f, 0f)).Set("_prefab", wadPrefab);

            Transform uiWads = Ui("Money Canvas", Canvas);
            WadOfMoneyUI uiWadPrefab = EngineHost.MarkPrefab(Ui("Wad Of Money UI", null).gameObject.AddComponent<WadOfMoneyUI>());
            WadOfMoneyUIPool = uiWads.gameObject.AddComponent<WadOfMoneyUIPool>().Set("_prefab", uiWadPrefab);

            MoneyStack = Add<MoneyStack>("Money Stack", null, new Vector3(4f, 0f, -9f))
                .Set("_wadPickDelay", 0.05f).Set("_jumpHeight", 1f).Set("_duration", 0.3f).Set("Picked", new UnityEvent());
            Transform points = Add("Stack Points", MoneyStack.transform).transform;
            // Builds 300 hidden slots in columns of 20, spaced 0.1 in height, with two columns per
            // row 0.5 apart in x and rows 0.5 apart in z; integer division picks the column. For i
            // = 45, 45 / 20 = 2 and 2 % 2 = 0 give x 0, 45 % 20 = 5 gives y 0.5, and 45 / 40 = 1
            // gives z 0.5.
            for (int i = 0; i < 300; i++)
                Add($"Point {i}", points, new Vector3(i / 20 % 2 * 0.5f, i % 20 * 0.1f, i / 40 * 0.5f)).SetActive(false);
            MoneyStack.Set("_pointsParent", points);

            // The pad in front of the stack: the player standing on it takes the wads one by one.
            MoneyStackPickZone = Add<InteractableCollision>("Money Stack Pad", MoneyStack.transform, new Vector3(2f, 0f, 0f))
                .Set("_triggerEnter", new UnityEvent()).Set("_triggerExit", new UnityEvent());
            // The pad's trigger is 2 units on each side and sits 2 units along x from the stack.
            AddMoneyTrigger(MoneyStackPickZone.gameObject, new Vector3(2f, 2f, 2f));
            // Entering the pad starts picking and leaving it stops picking, so picking runs only
            // while something stays inside the trigger.
            MoneyStackPickZone.Get<UnityEvent>("_triggerEnter").AddListener(MoneyStack.StartPicking);
            MoneyStackPickZone.Get<UnityEvent>("_triggerExit").AddListener(MoneyStack.StopPicking);

            MoneyStackSaver = Add<MoneyStackSaver>("Money Stack Saver").Set("_moneyStack", MoneyStack).Set("_wadOfMoneyPool", WadOfMoneyPool);

            Entrance = Add<EnterTicketPay>("Entrance", null, new Vector3(0f, 0f, -8f))
                .Set("_moneyStack", MoneyStack).Set("_wadOfMoneyPool", WadOfMoneyPool).Set("_ticketCost", TicketCost);
            AddMoneyTrigger(Entrance.gameObject, new Vector3(4f, 2f, 1f));
            // Next to its 4 by 2 by 1 trigger, the entrance carries a kinematic rigidbody, which
            // gives it a physics body that physics itself does not move.
            Entrance.gameObject.AddComponent<Rigidbody>().isKinematic = true;

            MoneyDropper = Add<MoneyDropper>("Money Dropper").Set("_wadOfMoneyPool", WadOfMoneyPool)
                .Set("_dropHeight", 1f).Set("_strength", 1f).Set("_appearWadsSettings", new AnimationSettings { Duration = 0.5f });

            MoneyPickAnimation pickAnimation = Add<MoneyPickAnimation>("Money Pick Animation")
                .Set("_punchStrength", 50f).Set("_duration", 0.5f).Set("_wadOfMoneyUIPool", WadOfMoneyUIPool)
                .Set("_balancePivotRect", (RectTransform)balance).Set("_balanceRect", (RectTransform)balance)
                .Set("_moneyCanvas", (RectTransform)uiWads);

            // The picker sits on the player object and is handed to both the player and the stack,
            // so both ends of a pick use the same picker and the same wallet.
            PlayerMoneyPicker = Player.gameObject.AddComponent<PlayerMoneyPicker>()
                .Set("WadPicked", new UnityEvent<WadOfMoney>()).Set("_wallet", Wallet).Set("_moneyPickAnimation", pickAnimation);
            Player.Set("_moneyPicker", PlayerMoneyPicker);
            MoneyStack.Set("_playerMoneyPicker", PlayerMoneyPicker);

            Transform floatText = Ui("Picked Money", Canvas);
            Text floatTextPrefab = EngineHost.MarkPrefab(Label("Picked Money Text", null));
            UIFloatTextPresenter floatTextPresenter = floatText.gameObject.AddComponent<UIFloatTextPresenter>().Set("_textPrefab", floatTextPrefab);
            // Picked amounts appear as floating text, white with the currency part in green,
            // spawned from the label prefab through the float text presenter.
            floatText.gameObject.AddComponent<PickedMoneyPresenter>().Set("_mainColor", Color.white).Set("_currencyColor", new Color(0.2f, 0.8f, 0.2f))
                .Set("_moneyPicker", PlayerMoneyPicker).Set("_floatTextPresenter", floatTextPresenter);
        }

        /// <summary>
        /// Adds a box trigger of the given size at the object's local origin, so other colliders
        /// pass through it and raise trigger events instead of colliding.
        /// </summary>
        private static void AddMoneyTrigger(GameObject go, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
        }
    }
}
