/*
 * Swaps a sprite as health falls, showing later array entries at lower health.
 */
using UnityEngine;

public class HealthSprite : MonoBehaviour
{
  public SpriteRenderer _spriteRenderer;
  public Sprite[] _sprites;
  public Health _health;

  private void Awake()
  {
    Check.Null(_health);
    Check.Null(_spriteRenderer);

    if(_sprites.Length == 0)
    {
      Debug.LogError("No sprites specified for HealthSprite");
    }

    _health.HealthDidChangeEvent += HandleHealthDidChangeEvent;
  }

  private void HandleHealthDidChangeEvent(float health)
  {
    // With four sprites, full health gives index 0 and zero health gives 3.96, floored to 3; the
    // 0.99 keeps the index below the length.
    int spriteIndex = Mathf.FloorToInt(Mathf.Clamp01(0.99f - (health / _health.MaxHealthAmount)) * _sprites.Length);

    _spriteRenderer.sprite = _sprites[spriteIndex];
  }
}
