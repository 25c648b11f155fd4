/*
 * Builds the tutorial's screen pieces and the TutorialFlow that drives them. The pieces are a
 * hidden pointer labelled "Tap here", a hidden marker for the first enclosure, a hidden marker for
 * the money stack, and hidden blocks over the assistants and hybrids tabs. The flow's fields are
 * then filled from objects that the other parts of the scene built earlier. Because BuildParts
 * calls LinkTutorial last, every enclosure, button, shop and container it reads already exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The tutorial: the flow with its pointer, the enclosure and money stack markers, and the blocks on the assistants
    /// and hybrids tabs of the shops panel.
    /// </summary>
    public partial class ZooScene
    {
        public TutorialFlow Tutorial { get; private set; }
        public RectTransform TutorialPointer { get; private set; }
        public UIMarkerWithVisibleState TutorialMarker { get; private set; }
        public UIMarkerWithVisibleState StackMarker { get; private set; }
        public GameObject AssistantsTabBlock { get; private set; }
        public GameObject HybridsTabBlock { get; private set; }

        // The egg and hybrid shops join the shops panel while linking, so the tutorial is set up last.
        partial void LinkTutorial()
        {
            // The cast holds because Ui creates each object with a RectTransform. The pointer
            // stays hidden until the flow shows it.
            TutorialPointer = (RectTransform)Ui("Tutorial Pointer", Canvas);
            Label("Pointer Hint", TutorialPointer, "Tap here");
            TutorialPointer.gameObject.SetActive(false);
            TutorialMarker = Marker("Tutorial Marker", "Buy the first enclosure");
            StackMarker = Marker("Stack Marker", "Collect the money");

            // The assistants tab is the second tab button. The hybrids tab is looked up by name
            // beside the first button. If no child of that name exists, Find returns null, and
            // Block then leaves its object unparented.
            Transform assistantsTab = ShopTabButtons[1].transform, hybridsTab = ShopTabButtons[0].transform.parent.Find("Hybrids Tab");
            assistantsTab.gameObject.AddComponent<TabButtonTutorial>().Set("_tabCost", 30);
            // Each block is created inactive as a child of its tab, so the tabs start unblocked.
            AssistantsTabBlock = Block("Assistants Tab Block", assistantsTab);
            HybridsTabBlock = Block("Hybrids Tab Block", hybridsTab);

            // The flow gets two new hidden blocks under Root for its enclosure and egg drop
            // markers, and an empty array of shop marks. The pointer positions are read as world
            // positions at link time, and casting them to Vector2 drops z.
            Tutorial = Add<TutorialFlow>("Tutorial").Set("_wallet", Wallet).Set("_marker", TutorialMarker).Set("_stackMarker", StackMarker)
                .Set("_buyPointer", TutorialPointer).Set("_firstEnclosure", Enclosures[0]).Set("_secondEnclosure", Enclosures[1])
                .Set("_eggGetPoint", EggContainer.transform).Set("_foodGetPoint", FoodContainers[0].transform).Set("_moneyStack", MoneyStack)
                .Set("_buyFirstEnclosureButton", (RectTransform)EnclosureButtons[0].Get<Button>("_button").transform)
                .Set("_buySecondEnclosureButton", (RectTransform)EnclosureButtons[1].Get<Button>("_button").transform)
                .Set("_eggShop", EggShop).Set("_enclosureMarkers", Block("Enclosure Markers", Root)).Set("_eggDropMarkers", Block("Egg Drop Markers", Root))
                .Set("_rewardsActivator", RewardsActivator).Set("_shopMarksToDisable", new InteractableMark[0])
                .Set("_assistentsTabButtonBlock", AssistantsTabBlock).Set("_hybridsTabButtonBlock", HybridsTabBlock)
                .Set("_pointerScaleAtEnclosure", 1f).Set("_pointerScaleAtDinoShop", 1f)
                .Set("_pointerPositionAtEnclosure", (Vector2)EnclosureButtons[0].transform.position)
                .Set("_pointerPositionAtDinoShop", (Vector2)ShopsButton.transform.position)
                .Set("_enclosureTargetSatiety", 20f).Set("_stackMoneyAnountToHint", 5).Set("_dinoAmountToUnlockAssistants", 0)
                .Set("_firstStep", "first_enclosure").Set("_secondStep", "second_enclosure").Set("_thirdStep", "stack_money")
                .Set("_fourStep", "first_egg");
        }

        /// <summary>
        /// The component is added while the object is inactive, so its Awake waits until the marker
        /// is first shown.
        /// </summary>
        private UIMarkerWithVisibleState Marker(string name, string hint)
        {
            Transform marker = Ui(name, Canvas);
            Label(name + " Hint", marker, hint);
            marker.gameObject.SetActive(false);
            return marker.gameObject.AddComponent<UIMarkerWithVisibleState>();
        }

        private GameObject Block(string name, Transform parent)
        {
            GameObject block = Ui(name, parent).gameObject;
            block.SetActive(false);
            return block;
        }
    }
}
