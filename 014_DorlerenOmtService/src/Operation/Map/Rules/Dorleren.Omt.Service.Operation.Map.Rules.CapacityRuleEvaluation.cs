/*
 * Holds the immutable outcome of one capacity rule, created only through the static factories.
 * Success carries install instructions and `CanInstall`. Failure and "unapplied" both report
 * `CanNotInstall` and differ only in `StopProcessing`. The prerequisite factories report
 * `HasPrerequisites` with a caller-chosen `StopProcessing` and no instructions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Map.Rules;

public class CapacityRuleEvaluation
{
	public enum Result
	{
		CanInstall,
		HasPrerequisites,
		CanNotInstall
	}

	private readonly Result m_result;

	private readonly bool m_stopProcessing;

	private readonly IReadOnlyList<Prerequisite> m_prerequisites;

	private readonly IInstallInstructions m_instructions;

	public Result RuleResult => m_result;

	public bool StopProcessing => m_stopProcessing;

	public IReadOnlyList<Prerequisite> Prerequisites => m_prerequisites;

	public IInstallInstructions Instructions => m_instructions;

	public static CapacityRuleEvaluation CreateSuccess(IInstallInstructions instructions)
	{
		if (instructions == null)
		{
			throw new ArgumentNullException("instructions");
		}
		// A success always sets `StopProcessing` and is the only factory that supplies
		// instructions.
		return new CapacityRuleEvaluation(Result.CanInstall, stopProcessing: true, instructions);
	}

	public static CapacityRuleEvaluation CreateFailure()
	{
		return new CapacityRuleEvaluation(Result.CanNotInstall, stopProcessing: true);
	}

	public static CapacityRuleEvaluation CreateUnapplied()
	{
		// Same result as `CreateFailure`, but `StopProcessing` is false; `MediaRule` returns this
		// when it does not apply.
		return new CapacityRuleEvaluation(Result.CanNotInstall, stopProcessing: false);
	}

	public static CapacityRuleEvaluation CreateWithPrerequisite(Prerequisite prerequisite, bool stopProcessing)
	{
		// The prerequisite is not null-checked; a null is stored as a single null entry.
		return new CapacityRuleEvaluation(Result.HasPrerequisites, stopProcessing, null, new List<Prerequisite> { prerequisite });
	}

	public static CapacityRuleEvaluation CreateWithPrerequisites(IEnumerable<Prerequisite> prerequisites, bool stopProcessing)
	{
		if (prerequisites == null)
		{
			throw new ArgumentNullException("prerequisites");
		}
		return new CapacityRuleEvaluation(Result.HasPrerequisites, stopProcessing, null, prerequisites);
	}

	private CapacityRuleEvaluation(Result result, bool stopProcessing, IInstallInstructions instructions = null, IEnumerable<Prerequisite> prerequisites = null)
	{
		m_result = result;
		m_stopProcessing = stopProcessing;
		m_instructions = instructions;
		// Copying into a new list means later changes to the caller's sequence have no effect
		// here. A null sequence becomes empty.
		m_prerequisites = (prerequisites ?? Enumerable.Empty<Prerequisite>()).ToList().AsReadOnly();
	}
}
