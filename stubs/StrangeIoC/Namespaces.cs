// Replacement for StrangeIoC's namespaces that the project only imports (each needs a type to exist in the assembly).
namespace strange.framework.api
{
	interface IBinding
	{
	}
}

namespace strange.extensions.pool.api
{
	interface IPool
	{
	}
}

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// Empty here. StrangeIoC's Signal has AddListener and Dispatch.
	/// </summary>
	class Signal
	{
	}
}
