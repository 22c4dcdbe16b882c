/*
 * Runs a basic enemy as a state machine. Trigger contacts pick the next state: bullets deal
 * damage, while buildings, walls and the player start an attack, and the attack's can't-attack
 * event returns the enemy to chasing the player. Each change enables or disables movement, attack,
 * hit detection and collider, then raises the event BasicEnemyAnimationController listens to. Zero
 * health enters Dying, which reports the kill and hands the body to StayForeverManager before
 * recycling.
 */
using UnityEngine;
using System.Collections;

public class BasicEnemyController : EnemyController
{
  public enum StateEnum
  {
    Undefined,
    ChasingPlayer,
    AttackingBuilding,
    AttackingPlayer,
    Dying,
    Idle
  }

  public EnemyAttack _enemyAttack;
  public EnemyMovement _enemyMovement;
  public TriggerHitDetector _triggerHitDetector;
  public Collider2D _collider2D;
  public ObjectList _stayForeverObjectList;

  public event System.Action BasicEnemyWasHitByBullet;
  public event System.Action BasicEnemyControllerStateDidChange;



  public LayerMask _buildingsAndWallsLayerMask;
  public LayerMask _bulletsLayerMask;
  public LayerMask _playerLayerMask;

  private StateEnum _state;
  
  public StateEnum State
  {
    get
    {
      return _state;
    }
    private set
    {
      // Repeated sets are ignored, so the enable and disable steps and the event run only on real
      // changes.
      if(_state == value)
      {
        return;
      }

      switch (value)
      {
        case StateEnum.AttackingBuilding:
          // Movement is left as it was, so the enemy keeps moving toward the building it attacks.
          _enemyAttack.enabled = true;
        break;
        case StateEnum.AttackingPlayer:
          _enemyMovement.enabled = false;
          _enemyAttack.enabled = true;
          break;
        case StateEnum.ChasingPlayer:
          _enemyMovement.enabled = true;
          _enemyMovement.TargetTransform = Singleton<GameManager>.Instance._playerTransform;
          _enemyAttack.StopAttack();
          _enemyAttack.enabled = false;
          _triggerHitDetector.enabled = true;
          _collider2D.enabled = true;
          break;
        case StateEnum.Dying:
          Singleton<SoundManager>.Instance.PlayEnemyScream();
          _enemyMovement.enabled = false;
          _enemyAttack.StopAttack();
          _enemyAttack.enabled = false;
          _triggerHitDetector.enabled = false;
          _collider2D.enabled = false;
          StartCoroutine(PrepareForDeath());
          break;
        case StateEnum.Idle:
          _enemyMovement.enabled = false;
          _enemyAttack.StopAttack();
          _enemyAttack.enabled = false;
          _triggerHitDetector.enabled = false;
          _collider2D.enabled = false;
          break;
      }

      // The new state is stored before the event, so listeners read it through State.
      _state = value;

      if (BasicEnemyControllerStateDidChange != null)
      {
        BasicEnemyControllerStateDidChange();
      }
    }
  }

  private void Start ()
  {
    Check.Null(_enemyAttack);
    Check.Null(_enemyMovement);
    Check.Null(_triggerHitDetector);
    Check.Null(_collider2D);
    Check.Null(_health);
    Check.Null(_rigidbody2D);

    // The state starts as Undefined, so this always runs the ChasingPlayer setup.
    State = StateEnum.ChasingPlayer;

    _triggerHitDetector.TriggerWasEntered += HandleTriggerWasEntered;
    _enemyAttack.EnemyAttackCantAttackAnyMoreEvent += HandleEnemyAttackCantAttackAnyMoreEvent;
    _health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
  }
  
  public override void Setup()
  {
    _health.Reset();
    // Passing through Undefined forces the ChasingPlayer branch to run even if a recycled enemy
    // was already chasing.
    State = StateEnum.Undefined;
    State = StateEnum.ChasingPlayer;
    Singleton<GameManager>.Instance.EnemySpawned();
  }

  private IEnumerator PrepareForDeath()
  {
    Singleton<GameManager>.Instance.EnemyKilled();
    yield return new WaitForSeconds(1.5f);

    // Recycling happens in the callback given to StayForeverManager.
    Singleton<StayForeverManager>.Instance.StayForever(_stayForeverObjectList._objects, () => { gameObject.Recycle(); });
  }

  private void HandleTriggerWasEntered(Collider2D collider)
  {
    // Contacts after death are ignored, so a corpse takes no damage and starts no attack.
    if (State == StateEnum.Dying)
    {
      return;
    }

    // Bullets are tested first, so a layer that is in several masks counts as a bullet.
    if ((1 << collider.gameObject.layer & _bulletsLayerMask) != 0)
    {
      // The bullet is told of the hit before damage is applied, and that damage may move the enemy
      // to Dying.
      Bullet bullet = collider.GetComponent<Bullet>();
      bullet.DidHitEnemy(transform);
      _health.TakeDamage(bullet.Damage);

      if (BasicEnemyWasHitByBullet != null)
      {
        BasicEnemyWasHitByBullet();
      }
    }
    else if ((1 << collider.gameObject.layer & _buildingsAndWallsLayerMask.value) != 0)
    {
      Health health = collider.gameObject.GetComponent<Health>();
      Check.Null(health);

      _enemyAttack.StartAttack(health);
      // Movement now follows the struck object instead of the player.
      _enemyMovement.TargetTransform = collider.gameObject.transform;
      State = StateEnum.AttackingBuilding;
    }
    else if ((1 << collider.gameObject.layer & _playerLayerMask.value) != 0)
    {
      Health health = collider.gameObject.GetComponent<Health>();
      Check.Null(health);

      _enemyAttack.StartAttack(health);
      _enemyMovement.TargetTransform = collider.gameObject.transform;
      State = StateEnum.AttackingPlayer;
    }
  }

  private void HandleEnemyAttackCantAttackAnyMoreEvent()
  {
    // Reached when the target is gone or out of range.
    State = StateEnum.ChasingPlayer;
  }

  private void HandleHealthDidChangeEvent(float health)
  {
    if (health <= 0)
    {
      State = StateEnum.Dying;
    }
  }
}
