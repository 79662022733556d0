using UnityEngine;

/// <summary>
///   Raised by an EventLayer when its event script has ended
/// </summary>
public delegate void EndCompleteHandle(object sender, EventFin e);

public delegate void endCompleteAnimation(object sender, animationFin e);

public delegate void endCompleteAttack(object sender, attackMonsterFin e);
