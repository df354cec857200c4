/*
 * Adds a #randomchoice block directive to NVelocity templates that writes one randomly picked
 * alternative each time it renders. Nested #choice lines split the block body into alternatives.
 * Choice serves only as that marker, while RandomChoice.Render groups the body's nodes and renders
 * a single group.
 */
using System;
using NVelocity.Context;
using NVelocity.Runtime.Directive;
using NVelocity.Runtime.Parser.Node;
using System.Collections.Generic;
using System.IO;

namespace Pleasant.Reporting
{
  public class RandomChoice : Directive
  {
    /// <summary>
    /// Static, so every RandomChoice instance draws from this one generator.
    /// </summary>
    static readonly Random Random = new Random();
    private const string ChoiceDirectiveName = "choice";

    public override string Name
    {
      get { return "randomchoice"; }
      set { throw new NotSupportedException(); }
    }

    public override DirectiveType Type
    {
      get
      {
        return DirectiveType.BLOCK;
      }
    }

    /// <summary>
    /// Only #choice is accepted inside the block; CreateNestedDirective throws
    /// NotSupportedException for any other name.
    /// </summary>
    public override bool SupportsNestedDirective(string name)
    {
      return name == ChoiceDirectiveName;
    }

    public override Directive CreateNestedDirective(string name)
    {
      if (name == ChoiceDirectiveName)
      {
        return new Choice();
      }

      throw new NotSupportedException(string.Format("RandomChoice directive error: Nested directive not supported: {0}", name));
    }

    public override bool AcceptParams
    {
      get { return false; }
    }

    public override bool Render(IInternalContextAdapter context, TextWriter writer, INode node)
    {
      // Child 0 is the block body, whose children are split into choices.
      INode firstChild = node.GetChild(0);
      IList<IEnumerable<INode>> choices = PrepareChoices(firstChild);
      // The upper bound of Next is exclusive, so each index from 0 to Count-1 can be picked. Count
      // is at least 1 because PrepareChoices always adds its last group.
      var selectedChoice = Random.Next(0, choices.Count);
      foreach (var item in choices[selectedChoice])
      {
        item.Render(context, writer);
      }
      return true;
    }

    /// <summary>
    /// Prepares the list of choices. Each element is a different choice.
    /// Each choice is a list of nodes to be rendered.
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    private IList<IEnumerable<INode>> PrepareChoices(INode node)
    {
      IList<IEnumerable<INode>> toret = new List<IEnumerable<INode>>();
      IList<INode> currentNodes = new List<INode>();
      // A #choice at index i>0 closes the current group and is itself dropped. Example: body
      // children [A, #choice, B, #choice, C] give groups [A], [B], [C]. Nodes before the first
      // #choice form the first choice, and two #choice lines in a row produce an empty choice that
      // renders nothing.
      for (int i = 0; i < node.ChildrenCount; i++)
      {
        var child = node.GetChild(i);
        var dirChild = child as ASTDirective;
        
        // A #choice at index 0 does not start a new group; it is kept as a node of the first
        // group, where Choice.Render writes nothing.
        if (i != 0 && dirChild != null && dirChild.DirectiveName == ChoiceDirectiveName)
        {
          toret.Add(currentNodes);
          currentNodes = new List<INode>();
        }
        else
        {
          currentNodes.Add(child);
        }
      }
      toret.Add(currentNodes);
      return toret;
    }

  }

  public class Choice : Directive
  {
    public override string Name
    {
      get { return "choice"; }
      set { throw new NotSupportedException(); }
    }
   
    public override DirectiveType Type
    {
      get
      {
        return DirectiveType.LINE;
      }
    }
      
    public override bool AcceptParams
    {
      get { return false; }
    }
    public override bool Render(IInternalContextAdapter context, TextWriter writer, INode node)
    {
      //this method will never get called; instead the RandomChoice breaks up the list of choices
      return true;
    }
  }
}
