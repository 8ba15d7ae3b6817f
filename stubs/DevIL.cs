// Stand-in for the DevIL image library: ObjectUnits.cs names the namespace but uses nothing of it.
namespace DevIL
{
}
