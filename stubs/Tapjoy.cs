// Stand-in for the Tapjoy ad SDK: only its namespace, which CharacterMovement imports and calls nothing in.
namespace Tapjoy { }
