/*
 * Counts calls and measures time per method. An instrumented method calls ExecutionStarted on
 * entry and ExecutionFinished on exit. Both read the caller's stack frame to build a "Type.Method"
 * key into the shared static dictionary, where one record per key counts calls and adds up elapsed
 * time. Update advances a separate counter that the log methods print first, and Reset clears
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

public class IxdeniaProfiler
{
	private static int updateCount = 0;
	public static Dictionary<string, IxdeniaProfilerFunctionExecution> functionExecutions = new Dictionary<string, IxdeniaProfilerFunctionExecution>();

	public static void Reset()
	{
		updateCount = 0;
		functionExecutions = new Dictionary<string, IxdeniaProfilerFunctionExecution>();
	}

	public static void Update()
	{
		updateCount++;
	}

	public static void ExecutionStarted()
	{
		StackTrace stackTrace = new StackTrace();           // get call stack
		// Frame 1 is the method that called in here, so the key names the instrumented method and
		// not the profiler. Overloads of one name share a single entry.
		MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
		string fullMethodName = methodBase.ReflectedType.ToString() + "." + methodBase.Name;
		if (!functionExecutions.ContainsKey(fullMethodName)) {
			functionExecutions.Add(fullMethodName, new IxdeniaProfilerFunctionExecution(fullMethodName));
		}
		functionExecutions[fullMethodName].ExecutonStarted();
	}

	public static void ExecutionFinished()
	{
		StackTrace stackTrace = new StackTrace();           // get call stack
		MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
		string fullMethodName = methodBase.ReflectedType.ToString() + "." + methodBase.Name;
		// A finish with no earlier start finds no entry and is ignored.
		if (functionExecutions.ContainsKey(fullMethodName)) {
			functionExecutions[fullMethodName].ExecutionFinished();
		}
	}

	public static void LogExecutionsByCount()
	{
		IxdeniaProfilerFunctionExecution[] sortedValues = functionExecutions.Values.ToArray();
		// Ascending order puts the most-called methods at the end of the log.
		Array.Sort(sortedValues, (execA, execB) => execA.counts - execB.counts );
		
		string logMsg = "Update count: " + updateCount;
		foreach (IxdeniaProfilerFunctionExecution exec in sortedValues) {
			logMsg += "\n" + exec.counts + "   " + exec.functionName;
		}
		UnityEngine.Debug.Log(logMsg);
	}

	public static void LogExecutionsByTime()
	{
		IxdeniaProfilerFunctionExecution[] sortedValues = functionExecutions.Values.ToArray();
		Array.Sort(sortedValues, (execA, execB) => (int)(execA.totalTime - execB.totalTime) );
		
		string logMsg = "Update count: " + updateCount;
		foreach (IxdeniaProfilerFunctionExecution exec in sortedValues) {
			logMsg += "\n" + exec.totalTime + "   " + exec.functionName;
		}
		UnityEngine.Debug.Log(logMsg);
	}

	public static void LogExecutionsByTicks()
	{
		IxdeniaProfilerFunctionExecution[] sortedValues = functionExecutions.Values.ToArray();
		// CompareTo compares the long totals directly, so no narrowing cast is needed.
		Array.Sort(sortedValues, (execA, execB) => execA.totalTicks.CompareTo(execB.totalTicks) );
		
		string logMsg = "Update count: " + updateCount;
		foreach (IxdeniaProfilerFunctionExecution exec in sortedValues) {
			logMsg += "\n" + exec.totalTicks + "   " + exec.functionName;
		}
		UnityEngine.Debug.Log(logMsg);
	}
}

public class IxdeniaProfilerFunctionExecution
{
	public string functionName;
	public int counts = 0;
	public long totalTime = 0;
	public long totalTicks = 0;
	
	public Stopwatch watch = null;

	public IxdeniaProfilerFunctionExecution(string functionName)
	{
		this.functionName = functionName;
	}

	public void ExecutonStarted()
	{
		// A new start replaces any watch that is still running, so only the latest start is timed.
		watch = Stopwatch.StartNew();
		counts++;
	}

	public void ExecutionFinished()
	{
		if (watch != null) {
			// ElapsedMilliseconds counts whole milliseconds, so a 0.4 ms call adds 0 here but
			// still adds its ticks below.
			totalTime += watch.ElapsedMilliseconds;
			totalTicks += watch.ElapsedTicks;
		}
		// Clearing the watch means a repeated finish adds nothing until the next start.
		watch = null;
	}
}
