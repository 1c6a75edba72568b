/*
 * Profiles a repeating sequence of named steps. It adds the milliseconds between successive calls
 * into one total per step and cycles through the steps in the order AddStep registered them. Start
 * resets the clock and the cursor, each Step charges the time since the last Step, Start or Finish
 * to the current slot, and Report prints the totals.
 */
using System;
using System.Collections;

namespace SDS
{
	public class TimeStep
	{
		private int begin;
		private int end;
		private ArrayList steps;
		private ArrayList msgs;
		private int next;

		public TimeStep()
		{
			steps = new ArrayList();
			msgs = new ArrayList();

			begin = Environment.TickCount;
			end = Environment.TickCount;

			next = 0;
		}

		public int AddStep(string Message)
		{
			steps.Add(0);
			msgs.Add(Message);

			return steps.Count - 1;
		}

		public void Finish()
		{
			end = Environment.TickCount;
		}

		/// <summary>
		/// At least one AddStep must come first, otherwise steps[0] is out of range. With three
		/// steps, charging slot 2 wraps the cursor back to 0.
		/// </summary>
		public void Step()
		{
			int x = Environment.TickCount - end;
			int y = (int)steps[next];
			
			steps[next] = y + x;

			next = (next == steps.Count - 1) ? 0 : next + 1;
			end = Environment.TickCount;
		}


		/// <summary>
		/// Leaves end unchanged, so the skipped interval is charged to whichever step the next Step
		/// call hits.
		/// </summary>
		public void Skip()
		{	
			next = (next == steps.Count - 1) ? 0 : next + 1;
		}


		public void Start()
		{
			begin = Environment.TickCount;
			end = Environment.TickCount;
			
			next = 0;
		}

		public void Reset()
		{
			next = 0;
		}

		public int Count
		{
			get { return steps.Count; }
		}

		/// <summary>
		/// end moves on every Step as well as on Finish, so this measures up to the later of the
		/// two.
		/// </summary>
		public int TotalTime
		{
			get { return end - begin; }
		}

		public string this[int index]
		{
			get { return msgs[index].ToString() + ": " + steps[index].ToString(); }
		}

		public string Report()
		{
			string x = "Elapsed time: " + TotalTime + "\r\n";

			for (int c = 0; c < steps.Count; c++)
			{
				x += this[c] + "\r\n";
			}
				
			return x;
		}
	}
}
