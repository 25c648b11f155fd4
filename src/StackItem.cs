/*
 * Joins one food piece to the piece beneath it so the stack sways. Init raises the piece above its
 * target, reparents it beside the target and adds a sprung hinge. Update then moves the body
 * toward the raised target position. Once the body is within 0.05, the coroutine freezes the hinge
 * anchor and connects it to the target's body if that body is dynamic. A null target marks the
 * bottom piece, which only takes the stack layer and deactivates this object.
 */
using System.Collections;
using UnityEngine;

public class StackItem : MonoBehaviour
{
    private float _heightOffset;
    private float _followSpeed;
    private FoodInfo _self;
    [SerializeField] private FoodInfo _target;
    private Vector3 _targetPos;
    private HingeJoint _joint;
    private bool _isFollowing;

    public void Init(FoodInfo self, FoodInfo target, float heightOffset)
    {
        _self = self;
        _target = target;
        _heightOffset = heightOffset;
        Rigidbody body = _self.Rigidbody;

        if (_target == null)
        {
            _self.StackState();
            _joint = GetComponent<HingeJoint>();
            gameObject.SetActive(false);
            return;
        }

        body.isKinematic = false;
        _self.StackState();
        _self.transform.localPosition = _target.transform.localPosition;
        _self.Rigidbody.transform.localPosition = _target.Rigidbody.transform.localPosition;
        _self.Rigidbody.position += Vector3.up * _heightOffset;
        _self.transform.parent = _target.transform.parent;
        _targetPos = _target.transform.position;
        _targetPos.y += _heightOffset;
        float delta = (_target.Rigidbody.transform.localPosition - _self.Rigidbody.transform.localPosition).magnitude;
        // Speed is ten times the measured gap, so a gap equal to the travel distance takes about
        // 0.1 s: a 0.5 gap gives 5 units per second.
        _followSpeed = delta * 10;
        _isFollowing = true;
        _joint = _self.gameObject.AddComponent<HingeJoint>();
        JointSpring jointSpring = new() { spring = 75f, damper = 0.1f };
        _joint.spring = jointSpring;
        body.isKinematic = false;

        // A kinematic target is not connected yet; the joint is attached after the follow phase
        // ends.
        if (_target.Rigidbody.isKinematic == false) _joint.connectedBody = _target.Rigidbody;

        StartCoroutine(UpdatePos());
    }

    private void Update()
    {
        if (_joint == null || _isFollowing == false) return;
        // While following, the connected anchor is auto-configured so the moving body does not
        // pull against a stale anchor.
        _joint.autoConfigureConnectedAnchor = true;
        _self.Rigidbody.position = Vector3.MoveTowards(_self.Rigidbody.position, _targetPos, _followSpeed * Time.deltaTime);
    }

    IEnumerator UpdatePos()
    {
        yield return new WaitUntil(() => Vector3.Distance(_self.Rigidbody.position, _targetPos) < 0.05f);
        _isFollowing = false;
        _joint.autoConfigureConnectedAnchor = false;
        _joint.anchor = Vector3.zero;
        // With connectedBody null the hinge is anchored to the world, which is what happens under
        // a kinematic target.
        _joint.connectedBody = _target.Rigidbody.isKinematic ? null : _target.Rigidbody;
    }
}
