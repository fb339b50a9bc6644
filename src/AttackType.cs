/// <summary>
/// The attack kinds, with WalkStep among them, as distinct enum values.
/// </summary>
public enum AttackType { BulletAttack, SecondWeaponBulletAttack, SecondWeaponAttack, NoneBulletAttack, EnlargementAttack, PoisonAttack, FireAttack, DiveAttack, FreezeAttack, AreaAttack, WalkStep }
