/*
 * Declares a parameterless delegate type returning nothing, in the Global namespace.
 */
namespace Global
{
    public delegate void VoidDelegate();
}
