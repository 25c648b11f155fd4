/*
 * Runs a one-time guided tutorial as a chain of coroutines, each waiting on game state such as an
 * enclosure turning active, a satiety level, a dinosaur count, money in the stack or wallet
 * balance, and moving a shared pointer and markers between steps. Two flags kept in PlayerPrefs
 * track progress across sessions: one for the whole tutorial, one for the feeding step. Start
 * chooses between running the chain and applying the finished state. The chain must run in the
 * order set in ControlTutorial, since each step assumes the previous one set up the UI and wallet.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TutorialFlow : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys; the flags are stored as 1 for true and 0 for false, and a missing key
    /// reads as false.
    /// </summary>
    private const string TUTORIAL_COMPLETE_KEY = "tutorial_completed";
    private const string FIRST_ENCLOSURE_COMPLETE_KEY = "first_enclosure_completed";
    
    [SerializeField] private WalletSO _wallet;
    [SerializeField] private UIMarkerWithVisibleState _marker;
    [SerializeField] private UIMarkerWithVisibleState _stackMarker;
    [SerializeField] private RectTransform _buyPointer;
    [Header("PointersPos")]
    [SerializeField] private Enclosure _firstEnclosure;
    [SerializeField] private Transform _eggGetPoint;
    [SerializeField] private Transform _foodGetPoint;
    [SerializeField] private Enclosure _secondEnclosure;
    [SerializeField] private MoneyStack _moneyStack;
    [Header("SpawnPoints")]
    [SerializeField] private Transform _tutorialSpawnPoint;
    [SerializeField] private Transform _commonSpawnPoint;
    
    [Header("ButtonsInShop")]
    [SerializeField] private RectTransform _buyFirstEnclosureButton;
    [SerializeField] private RectTransform _buySecondEnclosureButton;
    
    [SerializeField] private EggShop _eggShop;
    [SerializeField] private GameObject _enclosureMarkers;
    [SerializeField] private GameObject _eggDropMarkers;
    [SerializeField] private RewardsActivator _rewardsActivator;
    
    [Space]
    [SerializeField] private InteractableMark[] _shopMarksToDisable;
    
    [Space]
    [SerializeField] private GameObject _assistentsTabButtonBlock;
    [SerializeField] private GameObject _hybridsTabButtonBlock;
    
    [Header("PointerSettings")] 
    [SerializeField] private float _pointerScaleAtEnclosure;
    [SerializeField] private float _pointerScaleAtDinoShop;
    [SerializeField] private Vector2 _pointerPositionAtEnclosure;
    [SerializeField] private Vector2 _pointerPositionAtDinoShop;

    [Space]
    [SerializeField] private float _enclosureTargetSatiety;
    [Space]
    [SerializeField] private int _stackMoneyAnountToHint;
    [Space]
    [SerializeField] private int _dinoAmountToUnlockAssistants;
    
    [Header("KeysForSDK")]
    [SerializeField] private string _firstStep;
    [SerializeField] private string _secondStep;
    [SerializeField] private string _thirdStep;
    [SerializeField] private string _fourStep;
    
    /// <summary>
    /// Filled by Zenject injection, so these are null until injection runs.
    /// </summary>
    [Inject] private Player _player;
    [Inject] private EnclosuresManager _enclosuresManager;
    [Inject] private SDKEventsRaiser _sdkEventsRaiser;

    public bool IsTutorialCompleted
    {
        get => PlayerPrefs.GetInt(TUTORIAL_COMPLETE_KEY, 0) == 1;
        set => PlayerPrefs.SetInt(TUTORIAL_COMPLETE_KEY, value ? 1 : 0);
    }

    public bool IsFirstEnclosurePartCompleted
    {
        get => PlayerPrefs.GetInt(FIRST_ENCLOSURE_COMPLETE_KEY, 0) == 1;
        set => PlayerPrefs.SetInt(FIRST_ENCLOSURE_COMPLETE_KEY, value ? 1 : 0);
    }
    
    private void Start()
    {
        // A finished tutorial skips every step and only resets pointers, markers and shop marks,
        // then enables rewards.
        if (IsTutorialCompleted == false)
            StartCoroutine(ControlTutorial());
        else
            DisableTutorialState();
    }

    private void ReportStepComplete(string stepName)
    {
        _sdkEventsRaiser.ReportOnTutorialStep(stepName);
    }
    
    private void DisableTutorialState()
    {
        _buyPointer.gameObject.SetActive(false);
        _marker.Hide();
        _stackMarker.Hide();
        IsTutorialCompleted = true;
        HidePointerClick();
        DisableMarks(_shopMarksToDisable);
        _rewardsActivator.Enable();
    }

    private IEnumerator ControlTutorial()
    {
        // Short delay before the first step.
        yield return new WaitForSeconds(0.1f);
        
        // Runs on every unfinished session, even when the feeding step was already done.
        yield return StartCoroutine(FirstEnclosurePurchase());

        if (IsFirstEnclosurePartCompleted == false)
        {
            // Set before the feeding step runs, so quitting during it skips that step next
            // session.
            IsFirstEnclosurePartCompleted = true;
            
            yield return StartCoroutine(FoodFirstEnclosure());
        }
        
        yield return StartCoroutine(SecondEnclosurePurchase());
        
        // Rewards are enabled after the second enclosure step, before the dinosaur step.
        _rewardsActivator.Enable();
        
        yield return StartCoroutine(DinoPurchase());
        
        yield return StartCoroutine(PickStackMoney());
        
        Destroy(_marker.gameObject);
        
        // Marked complete before the tab blocks, so those two steps run only in the session that
        // finishes the tutorial; later sessions take the DisableTutorialState branch.
        IsTutorialCompleted = true;
        
        yield return StartCoroutine(AssistantsTabBlock());
        yield return StartCoroutine(HybridsTabBlock());
    }
    
    private IEnumerator FoodFirstEnclosure()
    {
        // Ends when the first enclosure is fed to the target satiety or on any left click or tap;
        // only the click path reports the step, so feeding reports nothing.
        yield return new WaitUntil(() => _firstEnclosure.Satiety >= _enclosureTargetSatiety || Input.GetMouseButtonDown(0));
        
        if(Input.GetMouseButtonDown(0))
            ReportStepComplete(_firstStep);
    }
    
    private IEnumerator DinoPurchase()
    {
        // First waits for the dinosaur count to reach the threshold, then points at the shop and
        // waits for a new purchase.
        yield return new WaitUntil(() => _enclosuresManager.GetDinosAmount >= _dinoAmountToUnlockAssistants);
        
        ShowPointerClick(_buyPointer.parent, _pointerPositionAtDinoShop, _pointerScaleAtDinoShop);
        _eggDropMarkers.SetActive(true);
            
        yield return new WaitUntil(() =>
            _eggShop.IsNewDinosaurPurchase);
        
        ReportStepComplete(_fourStep);
        
        _eggDropMarkers.SetActive(false);
    }
    
    private IEnumerator FirstEnclosurePurchase()
    {
        _marker.Show();
        ShowPointerClick(_buyPointer.parent, _pointerPositionAtEnclosure, _pointerScaleAtEnclosure);
        
        // The wallet gets the admin account plus the assistants tab cost, read from the
        // TabButtonTutorial on the block's parent, so the first enclosure can be bought.
        _wallet.MakeAdminAccount();
        _wallet.Add(_assistentsTabButtonBlock.transform.parent.GetComponent<TabButtonTutorial>().TabCost);
        
        _buyFirstEnclosureButton.parent.GetComponent<EnclosureButton>().MakeInteractive();
        _enclosureMarkers.SetActive(true);
        
        DisableMarks(_shopMarksToDisable);

        // Becoming active is taken as the sign the first enclosure was bought.
        yield return new WaitUntil(() => _firstEnclosure.gameObject.activeSelf);
        
        ReportStepComplete(_firstStep);
        
        HidePointerClick();
        
        _buyFirstEnclosureButton.parent.GetComponent<EnclosureButton>().MakeNotInteractive();
        // Reverts the wallet to its default state before the first dinosaur is formed.
        _wallet.RemoveAdminAccount();
        _wallet.MakeDefaultMark();
        
        yield return StartCoroutine(_enclosuresManager.FormFirstDino());
    }
    
    private IEnumerator SecondEnclosurePurchase()
    {
        // The second enclosure button stays interactive only until that enclosure becomes active.
        _buySecondEnclosureButton.parent.GetComponent<EnclosureButton>().MakeInteractive();
        
        yield return new WaitUntil(() => _secondEnclosure.gameObject.activeSelf);
        
        ReportStepComplete(_secondStep);
        
        _buySecondEnclosureButton.parent.GetComponent<EnclosureButton>().MakeNotInteractive();
    }
    
    private IEnumerator PickStackMoney()
    {
        // The pointer first marks the egg point, then once the stack reaches the hint amount it
        // moves to the food point.
        ShowPointerClick(transform, _eggGetPoint.position, 1f);
        
        _stackMarker.Show();
        
        yield return new WaitUntil(() =>
            _moneyStack.AllMoneyAmount >= _stackMoneyAnountToHint);
        
        ShowPointerClick(transform, _foodGetPoint.position, 1f);
        
        // Waits for all stack money to be collected, then for every wad object to be gone, so the
        // step ends only after the visible money disappears.
        yield return new WaitUntil(() =>
            _moneyStack.AllMoneyAmount <= 0);
        
        ReportStepComplete(_thirdStep);
        
        HidePointerClick();
        
        yield return new WaitUntil(() => _moneyStack.WadOfMonies.Count == 0);
    }

    /// <summary>
    /// Blocks the assistants tab until the balance reaches 30; the hybrids block follows only after
    /// that. For example, at balance 50 the assistants tab is free and the hybrids tab stays
    /// blocked until 100.
    /// </summary>
    private IEnumerator AssistantsTabBlock()
    {
        _assistentsTabButtonBlock.SetActive(true);
        
        yield return new WaitUntil(() =>
            _wallet.Balance >= 30);
        
        _assistentsTabButtonBlock.SetActive(false);
    }
    
    private IEnumerator HybridsTabBlock()
    {
        _hybridsTabButtonBlock.SetActive(true);
        
        yield return new WaitUntil(() =>
            _wallet.Balance >= 100);
        
        _hybridsTabButtonBlock.SetActive(false);
    }

    /// <summary>
    /// Reparents before scaling so the scale is relative to the new parent; the position is set in
    /// world space, and the Vector2 gives a z of 0.
    /// </summary>
    private void ShowPointerClick(Transform parent, Vector2 pos, float scale)
    {
        _buyPointer.transform.SetParent(parent);
        _buyPointer.transform.localScale = new Vector3(scale,scale,scale);
        _buyPointer.position = pos;
        
        _buyPointer.gameObject.SetActive(true);
    }
    
    private void HidePointerClick()
    {
        _buyPointer.gameObject.SetActive(false);
    }
    
    private void EnableMarks(InteractableMark[] marks)
    {
        foreach (var mark in marks)
        {
            mark.EnableRedDot();
        }
    }
    
    /// <summary>
    /// Null entries in the array are skipped.
    /// </summary>
    private void DisableMarks(InteractableMark[] marks)
    {
        foreach (var mark in marks)
        {
            if (mark != null)
                mark.DisableRedDot();
        }
    }
}
