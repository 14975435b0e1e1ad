// How a mediation manager orders the networks of a placeholder.
public enum ObveRiaShowAdMechanism
{
    Priority,
    RoundRobin,
    RTB
}
