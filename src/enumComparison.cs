// The comparisons of the AI rules are one enum, PVPAICondition.Comparison; the name enumComparison means it too.
global using enumComparison = PVPAICondition.Comparison;
