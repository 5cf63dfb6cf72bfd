using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Définit les propriétés connues sur l'identité du client.
    /// </summary>
    public interface IClientIdentity
    {
        /// <summary>
        /// Retourne un objet <see cref="Account"/> représentant le client.
        /// </summary>
        /// <returns>Un objet <see cref="Account"/> représentant le client ou <see langword="null"/> si le client n'est pas disponible.</returns>
        Account GetAccount();
    }
}
