/*
 * Pairs a particle type and a color type with the gradients for that combination.
 */
using UnityEngine;

public class BlockParticleData {
    public BLOCK_PARTICLE_TYPE particleType;
    public BLOCK_PARTICLE_COLOR_TYPE colorType;
    public Gradient[] gradients;
}
