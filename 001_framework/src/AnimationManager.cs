using UnityEngine;

public delegate void endCompleteAnimation(object sender, animationFin e);

public delegate void endCompleteAttack(object sender, attackMonsterFin e);
