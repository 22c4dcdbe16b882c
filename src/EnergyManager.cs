/*
 * Adds energy every frame at the obelisk rate plus a per-tower rate, capped at _maxEnergy;
 * DrainEnergy subtracts with a floor of zero.
 */
using UnityEngine;

public class EnergyManager : Singleton<EnergyManager>
{
	private float _energy;
	
	private int _energyTowerCount;
	
	public float _energyTowerEnergyPerSec = 5.0f;
	public float _obeliskEnergyPerSec = 5.0f;
	
	public float _maxEnergy = 100.0f;
	
	void Update()
	{
		// Example: 2 towers give 5*2 + 5 = 15 energy per second, which is 0.25 per frame at 60
		// fps.
		_energy += Time.deltaTime * (_energyTowerEnergyPerSec * _energyTowerCount + _obeliskEnergyPerSec);
		if(_energy > _maxEnergy)
			_energy = _maxEnergy;
	}
	
	public void AddEnergyTower()
	{
		_energyTowerCount++;
	}
	
	public void RemoveEnergyTower()
	{
		_energyTowerCount--;

		// Clamps the count at zero, so extra removals cannot make the rate negative.
		if(_energyTowerCount < 0)
			_energyTowerCount = 0;
	}
	
	public float GetEnergy()
	{
		return this._energy;
	}
	
	public void DrainEnergy(float drainedEnergy)
	{
		_energy -= drainedEnergy;
		if(_energy < 0.0f)
			_energy = 0.0f;
	}
}
