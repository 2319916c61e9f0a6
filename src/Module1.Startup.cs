using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal static partial class Module1
{
	/// <summary>
	/// uint.MaxValue marks the not-set state. set_default_domain_state() sets DefaultDomainState;
	/// nothing sets ModuleHandlesState.
	/// </summary>
	[FixedAddressValueType]
	internal static uint DefaultDomainState = uint.MaxValue;

	[FixedAddressValueType]
	internal static uint ModuleHandlesState = uint.MaxValue;

	/// <summary>
	/// Set while the process-wide setup stands.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ProcessSetupDone;

	/// <summary>
	/// Set while the native setup stands.
	/// </summary>
	[FixedAddressValueType]
	internal static bool NativeSetupDone;

	/// <summary>
	/// Set while the native setup came from the module start, so OnProcessExit resets the domain mode once.
	/// </summary>
	[FixedAddressValueType]
	internal static bool DomainModeSet;

	/// <summary>
	/// Set once the default domain is entered.
	/// </summary>
	[FixedAddressValueType]
	internal static bool DefaultDomainEntered;

	[FixedAddressValueType]
	internal static NativeState SetupState;

	/// <summary>
	/// Live registrations.
	/// </summary>
	[FixedAddressValueType]
	internal static int LiveRegistrations;

	/// <summary>
	/// Begin, end and slot count of the process exit list. Native code puts its exit functions in it.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* ProcessExitList;

	[FixedAddressValueType]
	internal static unsafe void* ProcessExitListEnd;

	[FixedAddressValueType]
	internal static uint ProcessExitListSize;

	internal static void set_default_domain_state()
	{
		DefaultDomainState = AppDomain.CurrentDomain.IsDefaultAppDomain() ? 1U : 0U;
	}

	/// <summary>
	/// The process-wide setup is still to do: the process exit list is not allocated.
	/// </summary>
	internal static unsafe bool process_setup_pending()
	{
		return ProcessExitList == null;
	}

	/// <summary>
	/// The native setup is still to do: the domain exit list is not allocated.
	/// </summary>
	internal static unsafe bool native_setup_pending()
	{
		return DomainExitList == null;
	}

	/// <summary>
	/// The default-domain setup.
	/// </summary>
	internal static void setup_default_domain()
	{
		init_process_exit_list();
		init_domain_exit_list();
		ProcessSetupDone = true;
		NativeSetupDone = true;
		DomainModeSet = true;
		DefaultDomainEntered = true;
		SetupState = NativeState.Started;
	}

	/// <summary>
	/// The setup steps. Each callback writes its message to the module before it works.
	/// </summary>
	internal static unsafe void run_setup_steps(NativeModule* module)
	{
		if (is_secondary_module_host_no_shutdown())
		{
			default_appdomain_setup_fail_callback(module);
		}
		RegistrationCount = 1;
		closing_event_setup_fail_callback(module);
	}

	/// <summary>
	/// The module start.
	/// </summary>
	internal static unsafe void module_start()
	{
		NativeModule module;
		construct_module(&module);
		try
		{
			not_default_hosted_setup_callback(&module);
		}
		finally
		{
			destruct_module(&module);
		}
	}

	internal static unsafe void run_hook(delegate*<void> hook)
	{
		hook();
	}

	/// <summary>
	/// Runs the entries of an exit list last first, skipping empty slots, then frees the list.
	/// </summary>
	internal static unsafe void run_exit_list(void* begin, void* end)
	{
		for (IntPtr* entry = (IntPtr*)end; entry > begin;)
		{
			if (*--entry != IntPtr.Zero)
			{
				((delegate*<void>)*entry)();
			}
		}
		Marshal.FreeHGlobal((IntPtr)begin);
	}

	/// <summary>
	/// The domain teardown.
	/// </summary>
	internal static unsafe void domain_teardown()
	{
		run_exit_list(DomainExitList, DomainExitListEnd);
		DomainExitList = null;
		DomainExitListEnd = null;
		DomainExitListSize = 0U;
	}

	internal static unsafe void process_teardown()
	{
		run_exit_list(ProcessExitList, ProcessExitListEnd);
		ProcessExitList = null;
		ProcessExitListEnd = null;
		ProcessExitListSize = 0U;
	}

	/// <summary>
	/// Runs when the last registration goes.
	/// </summary>
	internal static unsafe void on_last_unload()
	{
		set_second_domain_mode_in_progress_to_false();
		if (should_call_dispose_assemblies_for_default_nihost())
		{
			DefaultDomainEntered = false;
			OnProcessExit(null);
		}
	}

	/// <summary>
	/// Stores a GCHandle for the object as a 32-bit word, as construct_handle does. A null object
	/// leaves the slot zero.
	/// </summary>
	internal static unsafe void store_gc_handle(ObjectHandleSlot* slot, object obj)
	{
		if (obj != null)
		{
			IntPtr value = (IntPtr)GCHandle.Alloc(obj);
			*(int*)slot = (int)value.ToPointer();
		}
	}

	/// <summary>
	/// Placement new: the object is built in the space given, and that space is returned.
	/// </summary>
	internal static unsafe void* placement_new(int* space, void* index, void* size)
	{
		return space;
	}

	internal static unsafe void* placement_new(int* space, void* index)
	{
		return space;
	}
}
