using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Pribevio.BarcodeGenerator;
using Xunit;

public unsafe class Module1Tests
{
	static int exitCalls;

	static void CountExit()
	{
		exitCalls++;
	}

	[Fact]
	public void BarcodeOptionsKeepTheirValues()
	{
		Assert.True(Priority.High > Priority.Medium && Priority.Medium > Priority.Low && Priority.Low > Priority.None);
		Assert.Equal(Priority.None, default(Priority));
		Assert.Equal(3, (int)EBarcodeSymbology.Code128);
		Assert.Equal(300, (int)EPrinterType.Printer300Dpi);
		Assert.NotEqual(EInfoMode.SizeInPixels, EInfoMode.SizeInMils);
	}

	// Cell 40 wide and 50 high, gap 5, factors 1, margins 10: returns rows, columns, width, height.
	static int[] Layout(int items, int perRow, byte swap = 0)
	{
		LayoutInfo info;
		int* words = (int*)&info;
		int[] input = { items, perRow, 40, 50, 5, 1, 1, 10, 10, 10, 10 };
		for (int i = 0; i < input.Length; i++)
		{
			words[i] = input[i];
		}
		*((byte*)&info + 44) = swap;
		Assert.True(Module1.calculate_layout(&info));
		// Words 14 and 15 hold rows and columns, words 12 and 13 the two sizes; they are returned
		// in that order.
		return new[] { words[14], words[15], words[12], words[13] };
	}

	[Fact]
	public void LayoutRoundsRowsUpAndSizesTheGrid()
	{
		// With 10 items and 4 per row, rows = ceil(10 / 4) = 3; the first size is 10 + 4 * 50 + 3
		// * 5 + 10 = 235 and the second is 10 + 3 * 40 + 2 * 5 + 10 = 150.
		Assert.Equal(new[] { 3, 4, 10 + 4 * 50 + 3 * 5 + 10, 10 + 40 * 3 + 2 * 5 + 10 }, Layout(10, 4));
		Assert.Equal(new[] { 1, 3, 10 + 3 * 50 + 2 * 5 + 10, 10 + 40 + 10 }, Layout(3, 4));
		// With no items the row count is 0, yet one gap is still subtracted, giving 10 - 5 + 10 =
		// 15.
		Assert.Equal(new[] { 0, 4, 235, 10 - 5 + 10 }, Layout(0, 4));
		// A nonzero swap byte exchanges the two sizes: 150 and 235 instead of 235 and 150.
		Assert.Equal(new[] { 3, 4, 150, 235 }, Layout(10, 4, 1));
	}

	[Fact]
	public void RecordSizesAndPathsReadTheirOffsets()
	{
		NativeStream stream;
		byte* s = (byte*)&stream;
		*(int*)(s + 1108) = 0;
		*(int*)(s + 1112) = 1016;
		// A zero at offset 1108 yields 0 whatever offset 1112 holds.
		Assert.Equal(0, Module1.stream_size(&stream));
		*(int*)(s + 1108) = 1000;
		// 1016 - 1000 = 16 bytes, counted in 4-byte units, gives 4.
		Assert.Equal(4, Module1.stream_size(&stream));

		NativeDescriptor descriptor;
		*(int*)((byte*)&descriptor + 1084) = 0x1234;
		Assert.Equal(0x1234, (int)Module1.get_managed_module_path(&descriptor));
	}

	[Fact]
	public void StorageReleaseClearsTheRecordAndFreesThroughTheNativeHalf()
	{
		NativeRecord record;
		int* words = (int*)&record;
		words[1] = 0;
		words[2] = 7;
		words[3] = 9;
		Module1.release_storage(&record);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { words[1], words[2], words[3] });
		words[3] = 9;
		Module1.free_storage(&record);
		Module1.free_storage(&record);
		Assert.Equal(0, words[3]);

		Module1.vector_deallocate(null, (NativeSlot2**)Marshal.AllocHGlobal(16), 2);
	}

	[Fact]
	public void ChannelTextAndValueCopyGoThroughTheNativeHalf()
	{
		NativeChannel channel;
		byte* text = (byte*)&channel + 12;
		text[0] = (byte)'A';
		text[1] = (byte)'B';
		text[2] = 0;
		Assert.Equal("AB", new string(Module1.channel_c_str(&channel)));

		NativeValue target, source;
		NativeValue.Transfer(&target, &source);
	}

	[Fact]
	public void ManagedRootsHoldStringsAndObjects()
	{
		NativeHandle* handle = stackalloc NativeHandle[1];
		Module1.construct_handle(handle);
		Module1.write_string(handle, "label");
		Assert.Equal("label", Module1.read_string(handle));
		Module1.destruct_handle(handle);
		Assert.Equal(0, *(int*)handle);
		// Once the handle word is zero, another destruct throws.
		Assert.Throws<InvalidOperationException>(() => Module1.destruct_handle(handle));

		ObjectHandleSlot slot;
		object stored = new object();
		Module1.store_object_in_gc_handle(&slot, stored);
		// The stored object is reached through a GCHandle that the test frees itself.
		GCHandle gchandle = (GCHandle)Module1.object_from_handle(&slot);
		Assert.Same(stored, gchandle.Target);
		gchandle.Free();
		Module1.store_object_in_gc_handle(&slot, null);
		Assert.Null(Module1.object_from_handle(&slot));
	}

	[Fact]
	public void HostStatePredicatesReadTheDomainAndHandleStates()
	{
		// These statics are shared by every test, so they are saved here and restored in finally.
		uint domainState = Module1.DefaultDomainState, handlesState = Module1.ModuleHandlesState;
		try
		{
			// is_default_domain_state_set, is_default_not_hosted_NI_module,
			// two_default_and_not_hosted_NI_modules, are_at_least_2_NI_modules for DefaultDomainState
			// not set, 0, 1 and 2, with ModuleHandlesState not set.
			var expected = new[] { new[] { false, false, false, true }, new[] { true, false, true, false }, new[] { true, true, false, false }, new[] { true, false, false, true } };
			// uint.MaxValue stands for the not-set state.
			var values = new[] { uint.MaxValue, 0U, 1U, 2U };
			for (int i = 0; i < values.Length; i++)
			{
				Module1.DefaultDomainState = values[i];
				Assert.Equal(expected[i], new[] { Module1.is_default_domain_state_set(), Module1.is_default_not_hosted_NI_module(), Module1.two_default_and_not_hosted_NI_modules(), Module1.are_at_least_2_NI_modules() });
			}
			Assert.False(Module1.are_module_handles_valid());
			Module1.ModuleHandlesState = 0;
			Assert.True(Module1.are_module_handles_valid());
			Assert.True(Module1.are_at_least_2_NI_modules());

			Assert.True(Module1.is_secondary_module_host_no_shutdown());
			Assert.Equal(1, Module1.init_process_exit_list());
			Assert.Equal(32U, Module1.ProcessExitListSize);
			Module1.init_domain_exit_list();
			// Initialising the domain exit list turns the no-shutdown predicate false.
			Assert.False(Module1.is_secondary_module_host_no_shutdown());
		}
		finally
		{
			Module1.process_teardown();
			Module1.domain_teardown();
			Module1.DefaultDomainState = domainState;
			Module1.ModuleHandlesState = handlesState;
		}
	}

	[Fact]
	public void StartThenUnloadRunsTheExitListsOnce()
	{
		try
		{
			Module1._register_execute_startup_hook();
			Assert.Equal(1, Module1.RegistrationCount);
			Assert.Equal(1, Module1.LiveRegistrations);
			Assert.True(Module1.DomainExitList != null && Module1.ProcessExitList != null);

			// Native code puts its exit functions in the domain exit list.
			delegate*<void> exit = &CountExit;
			*(IntPtr*)Module1.DomainExitListEnd = (IntPtr)exit;
			Module1.DomainExitListEnd = (IntPtr*)Module1.DomainExitListEnd + 1;
			exitCalls = 0;

			Module1.on_domain_unload(null, EventArgs.Empty);
			Assert.Equal(1, exitCalls);
			Assert.Equal(0, Module1.RegistrationCount);
			Assert.Equal(0, Module1.LiveRegistrations);
			Assert.True(Module1.DomainExitList == null && Module1.ProcessExitList == null);
			Assert.False(Module1.ProcessSetupDone || Module1.NativeSetupDone || Module1.DomainModeSet);

			// A second unload with nothing registered leaves the count at 0 rather than below it.
			Module1.on_domain_unload(null, EventArgs.Empty);
			Assert.Equal(0, Module1.LiveRegistrations);

			// With no registration an unload does nothing.
			Module1.set_check_not_in_special_domain_to_false();
			Module1.LiveRegistrations = 1;
			Module1.on_domain_unload(null, EventArgs.Empty);
			Assert.Equal(1, Module1.LiveRegistrations);
		}
		finally
		{
			Module1.LiveRegistrations = 0;
			Module1.set_check_not_in_special_domain_to_false();
		}
	}

	[Fact]
	public void FailedShutdownTearsDownAsAnUnloadDoes()
	{
		Module1._register_execute_startup_hook();
		// A failed process-exit hook clears the same state as a domain unload.
		Module1.process_exit_hook_failed(null, new Exception("stopped"));
		Assert.Equal(0, Module1.LiveRegistrations);
		Assert.Equal(0, Module1.RegistrationCount);
		Assert.True(Module1.DomainExitList == null && Module1.ProcessExitList == null);
		Assert.False(Module1.ProcessSetupDone || Module1.NativeSetupDone || Module1.DomainModeSet);
	}

	[Fact]
	public void MethodTokensResolveToThisModule()
	{
		MethodInfo method = typeof(Module1).GetMethod("calculate_layout", BindingFlags.Static | BindingFlags.NonPublic);
		// The metadata token, passed as a pointer, resolves to the method's function pointer.
		void* resolved = Module1.resolve_null_arg_pointer((delegate*<void*>)method.MetadataToken);
		Assert.Equal(method.MethodHandle.GetFunctionPointer(), (IntPtr)resolved);
		Assert.Equal(typeof(Module1).Module.ModuleHandle, Module1.get_module_handle());
	}

	[Fact]
	public void PlacementNewReturnsTheGivenSpace()
	{
		void* space;
		Assert.True(&space == Module1.new_in_place(&space, null));
		Assert.True(&space == Module1.new_in_place(&space, null, null));
	}
}
