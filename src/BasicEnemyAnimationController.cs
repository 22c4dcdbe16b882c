/*
 * Drives an enemy's animator from its controller's events. State changes set the attacking and
 * dying flags and choose which transform to face, and bullet hits flash the sprite white. Each
 * frame, the character is mirrored toward that transform.
 */
using UnityEngine;

public class BasicEnemyAnimationController : MonoBehaviour
{
  public BasicEnemyController _basicEnemyController;
  public Transform _enemyCharacterTransform;
  public WhiteSpriteFlash _whiteSpriteFlash;
  public Animator _animator;

  /// <summary>
  /// Parameter hashes are computed once so animator calls skip string lookups.
  /// </summary>
  private int _attackingAnimID;
  private int _dyingAnimID;
  private int _deathParamAnimID;

  private Transform _targetTransform;

  private void Awake()
  {
    Check.Null(_basicEnemyController);
    Check.Null(_enemyCharacterTransform);
    Check.Null(_whiteSpriteFlash);
    Check.Null(_animator);

    _attackingAnimID = Animator.StringToHash("Attacking");
    _dyingAnimID = Animator.StringToHash("Dying");
    _deathParamAnimID = Animator.StringToHash("DeathParam");

    _basicEnemyController.BasicEnemyControllerStateDidChange += HandleBasicEnemyControllerStateDidChange;
    _basicEnemyController.BasicEnemyWasHitByBullet += HandleBasicEnemyWasHitByBullet;
  }

  private void Start()
  {
    // A random start time in the walking clip keeps enemies spawned together from stepping in
    // unison.
    _animator.Play("BasicEnemyWalking", 0, Random.Range(0, 1.0f));
  }

  private void Update()
  {
    if(_targetTransform)
    {
      var dirToTarget = _targetTransform.position - _enemyCharacterTransform.position;

      // A negative x scale mirrors the sprite when the target lies to the left; an equal x keeps
      // the default facing.
      _enemyCharacterTransform.localScale = dirToTarget.x < 0 ? new Vector3(-1, 1, 1) : Vector3.one;
    }   
  }

  private void HandleBasicEnemyControllerStateDidChange()
  {
    // Undefined and Idle match no case, so the animator keeps its last values.
    switch (_basicEnemyController.State)
    {
      case BasicEnemyController.StateEnum.AttackingBuilding:
        _animator.SetBool(_dyingAnimID, false);
        _animator.SetBool(_attackingAnimID, true);
        // The controller calls StartAttack before changing state, so Target is already the new one
        // here.
        _targetTransform = _basicEnemyController._enemyAttack.Target.transform;
        break;
      case BasicEnemyController.StateEnum.AttackingPlayer:
        _animator.SetBool(_dyingAnimID, false);
        _animator.SetBool(_attackingAnimID, true);
        _targetTransform = _basicEnemyController._enemyAttack.Target.transform;
        break;
      case BasicEnemyController.StateEnum.ChasingPlayer:
        _animator.SetBool(_dyingAnimID, false);
        _animator.SetBool(_attackingAnimID, false);
        _targetTransform = _basicEnemyController._enemyMovement.TargetTransform;
        break;
      case BasicEnemyController.StateEnum.Dying:
        // A random value from 0 to 1 for DeathParam, set before the dying flag.
        _animator.SetFloat(_deathParamAnimID, Random.Range(0, 1.0f));
        _animator.SetBool(_dyingAnimID, true);
        _targetTransform = null;
        break;
      }
  }

  private void HandleBasicEnemyWasHitByBullet()
  {
    _whiteSpriteFlash.Flash(0.1f);
  }
}
