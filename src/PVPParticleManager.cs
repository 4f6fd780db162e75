using System.Collections.Generic;

/// <summary>
/// The particle effects alive in the battle.
/// </summary>
public class PVPParticleManager
{
	public List<ParticleController> particles = new List<ParticleController>();

	public void addParticleInList(ParticleController particle)
	{
		particles.Add(particle);
	}

	public void removeParticleInList(ParticleController particle)
	{
		particles.Remove(particle);
	}
}
