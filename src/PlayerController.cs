/*
 * Each frame, checks for food and water within reach and raises OnShowEatButton or
 * OnShowDrinkButton only when the answer changes. Attack and LaunchMushroom act on the nearest
 * target within reach, while ApplyMagic hits every prey within its power. Every event is checked
 * for null before it is raised. Landing and the end of invincibility run on Invoke timers called
 * by method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's creature: finds food, water, prey and animals within reach, eats, drinks, runs,
/// jumps, flies, attacks, casts magic and takes damage. GameUI listens to its events.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public Action OnDeath;
	public Action<bool> OnShowDrinkButton;
	public Action<bool> OnShowEatButton;
	public Action<int, string> OnReceiveReward;
	public Action<int> OnUpdateHealth;
	public Action OnInitMovement;
	public Action OnPortComplete;

	public float reach = 5;
	public int killPoints = 100;
	public float jumpHeight = 2;
	public float jumpTime = 0.5f;
	public float highFlyHeight = 30;
	public float fullHealth;

	float health;
	bool isDead;
	bool isEating;
	bool isDrinking;
	bool isJumping;
	bool isHighFlying;
	bool isInvincible;
	bool hasMoved;
	bool isFoodInReach;
	bool isWaterInReach;

	void Update()
	{
		// The cached flags start false, so the first frame with food or water in reach raises the
		// event with true.
		bool foodInReach = FindFood() != null;
		if (foodInReach != isFoodInReach)
		{
			isFoodInReach = foodInReach;
			if (OnShowEatButton != null)
				OnShowEatButton(foodInReach);
		}

		bool waterInReach = Nearest(Tagged("Water"), reach) != null;
		if (waterInReach != isWaterInReach)
		{
			isWaterInReach = waterInReach;
			if (OnShowDrinkButton != null)
				OnShowDrinkButton(waterInReach);
		}
	}

	/// <summary>
	/// Keeps candidates within range, then takes the closest one, or null when none is left.
	/// OrderBy is stable, so on a tie the one found first wins.
	/// </summary>
	T Nearest<T>(IEnumerable<T> candidates, float range) where T : Component
	{
		return candidates.Where(c => Vector3.Distance(c.transform.position, transform.position) <= range)
			.OrderBy(c => Vector3.Distance(c.transform.position, transform.position)).FirstOrDefault();
	}

	IEnumerable<Transform> Tagged(string tag)
	{
		return FindObjectsOfType<Transform>().Where(t => t.gameObject.tag == tag);
	}

	EatingItem FindFood()
	{
		return Nearest(FindObjectsOfType<EatingItem>(), reach);
	}

	void Kill(GameObject prey)
	{
		// Unity's Destroy takes effect at the end of the frame, so prey.name is still readable for
		// the reward.
		Destroy(prey);
		if (OnReceiveReward != null)
			OnReceiveReward(killPoints, prey.name);
	}

	/// <summary>
	/// OnInitMovement fires only once, on the first jump, high fly or port.
	/// </summary>
	void Moved()
	{
		if (!hasMoved)
		{
			hasMoved = true;
			if (OnInitMovement != null)
				OnInitMovement();
		}
	}

	void Land()
	{
		transform.position -= new Vector3(0, jumpHeight, 0);
		isJumping = false;
	}

	void EndInvincibility()
	{
		isInvincible = false;
	}

	public void EatStart()
	{
		isEating = true;
	}

	public void EatEnd(bool eaten)
	{
		EatingItem food = FindFood();
		// The food is looked up again at the end. It is eaten only if eating was started and food
		// is still in reach. isEating is cleared either way.
		if (eaten && isEating && food != null)
			food.Eaten();
		isEating = false;
	}

	public void DrinkStart()
	{
		isDrinking = true;
	}

	public void DrinkEnd()
	{
		isDrinking = false;
	}

	public bool CanDrink(bool canDrink)
	{
		// Uses the water flag cached by the last Update, not a fresh search.
		return canDrink && isDrinking && isWaterInReach;
	}

	public bool CanFastRun(bool canRunFast)
	{
		return canRunFast && !isDead && !isEating && !isDrinking;
	}

	public void Jump()
	{
		if (isJumping)
			return;
		Moved();
		isJumping = true;
		transform.position += new Vector3(0, jumpHeight, 0);
		// Invoke finds Land by its name string, so renaming Land stops the player from ever
		// landing.
		Invoke("Land", jumpTime);
	}

	public void StartHighFly()
	{
		// A repeated call is ignored, so the height is added once. EndHighFly removes it once.
		if (isHighFlying)
			return;
		Moved();
		isHighFlying = true;
		transform.position += new Vector3(0, highFlyHeight, 0);
	}

	public void EndHighFly()
	{
		if (!isHighFlying)
			return;
		isHighFlying = false;
		transform.position -= new Vector3(0, highFlyHeight, 0);
	}

	public void Port(Vector3 position)
	{
		Moved();
		transform.position = position;
		if (OnPortComplete != null)
			OnPortComplete();
	}

	public void Attack()
	{
		Transform prey = Nearest(Tagged("Prey"), reach);
		if (prey != null)
			Kill(prey.gameObject);
	}

	public void ApplyMagic(MagicType magicType, float power)
	{
		if (magicType == MagicType.kInvincibility)
		{
			isInvincible = true;
			// Cancelling first restarts the timer. For example, power 5 cast at 0 s and again at 3
			// s ends invincibility at 8 s.
			CancelInvoke("EndInvincibility");
			Invoke("EndInvincibility", power);
			return;
		}

		// For the other magic kinds, power is a radius. Power 10 from the origin kills the Boar
		// and the Raptor but not the Velociraptor, which is about 11.3 away.
		foreach (Transform prey in Tagged("Prey").Where(t => Vector3.Distance(t.position, transform.position) <= power))
			Kill(prey.gameObject);
	}

	public void LaunchMushroom()
	{
		// Only animals still holding a MiniQuest qualify. CompleteMiniQuest destroys that
		// component, so each animal is tamed once.
		TamedAnimal animal = Nearest(FindObjectsOfType<TamedAnimal>().Where(a => a.GetComponent<MiniQuest>()), reach);
		if (animal != null)
		{
			animal.GetComponent<MiniQuest>().CompleteMiniQuest();
			GameController.SharedController().soundManager.PlayTamingSound();
		}
	}

	public void IncreaseHealth(float value)
	{
		health = Math.Min(health + value, fullHealth);
	}

	/// <summary>
	/// OnUpdateHealth receives the damage amount, not the remaining health. Health can go below
	/// zero before Die runs.
	/// </summary>
	public void TakeDamage(int damage)
	{
		if (isInvincible || isDead)
			return;
		health -= damage;
		if (OnUpdateHealth != null)
			OnUpdateHealth(damage);
		if (health <= 0)
			Die();
	}

	public void Die()
	{
		// The guard makes OnDeath fire only once.
		if (isDead)
			return;
		isDead = true;
		if (OnDeath != null)
			OnDeath();
	}
}
