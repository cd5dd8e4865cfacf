// Stand-in for the Unity engine: ParticleSystem with the modules the scripts set, and ParticleSystemRenderer.
// No particles are simulated: the system holds its playing state and the module values.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // The module values live here, so a copy of the system (Instantiate) has its own.
        bool playing, emissionEnabled = true;
        float simulationSpeed = 1f, radius = 1f;
        MinMaxGradient startColor = new Color(1f, 1f, 1f, 1f);
        MinMaxCurve rate = 10f, velX, velY, velZ, forceX, forceY, forceZ;
        Vector3 box = new Vector3(1f, 1f, 1f);

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);

        public bool isPlaying => playing;

        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }

        // As in Unity, Play and Stop also act on the particle systems below this one.
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = false;
        }

        // As in Unity, a module is a struct that reads and writes its system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public MinMaxCurve rate { get => ps.rate; set => ps.rate = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public Vector3 box { get => ps.box; set => ps.box = value; }
            public float radius { get => ps.radius; set => ps.radius = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve x { get => ps.velX; set => ps.velX = value; }
            public MinMaxCurve y { get => ps.velY; set => ps.velY = value; }
            public MinMaxCurve z { get => ps.velZ; set => ps.velZ = value; }
        }

        public struct ForceOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ForceOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve x { get => ps.forceX; set => ps.forceX = value; }
            public MinMaxCurve y { get => ps.forceY; set => ps.forceY = value; }
            public MinMaxCurve z { get => ps.forceZ; set => ps.forceZ = value; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
